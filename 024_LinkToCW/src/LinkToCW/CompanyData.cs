/*
 * Holds one company record as strings, with extra COM-visible properties that derive values from
 * those fields. The derived properties fall back to the base language field when a language field
 * is blank, normalise decimal separators to the current culture, turn digit strings into doubles,
 * and pick embedded barometer images. Some setters also write to related fields: JurForm,
 * JurFormID, Score, StartDate, Warnings, Report and Balans each change more than one field.
 * Because of this, the order of assignments matters. A later direct assignment to a mirrored field
 * overrides the copy, and a later Balans assignment overwrites Turnover, Margin, Result and
 * Employees when its year values are non-blank. The small holder classes below are kept in this
 * record's lists and objects.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Reflection;
using System.IO;
using stdole;
using System.Globalization;

namespace LinkToCW {
	/// <summary>
	/// AutoDual makes COM generate a dual class interface, so COM clients can call every public
	/// member here by name or through the vtable.
	/// </summary>
	[ClassInterface(ClassInterfaceType.AutoDual)]
	public class CompanyData	{


		#region Fields for this class

		/// <summary>
		/// Stored as given; the Vat getter pads it when read.
		/// </summary>
		private string _VatField=null;
		private string _NameField=null;
		private string _NameNLField=null;
		private string _NameFRField=null;
		private string _ModeField=null;
		private string _ModeIDField=null;
		private string _JurVormNLField=null;
		private string _JurVormFRField=null;
		private string _JurFormField=null;
		private string _JurVormIDField=null;
		private string _JurFormIDField=null;
		private string _StreetField=null;
		private string _StreetNLField=null;
		private string _StreetFRField=null;
		private string _NrField=null;
		private string _PostalCodeField=null;
		private string _CityField=null;
		private string _CityNLField=null;
		private string _CityFRField=null;
		/// <summary>
		/// Shared by sBarometer and Score; it must be an integer string, because dbleBarometer
		/// parses it and imgBarometer builds a resource name from it.
		/// </summary>
		private string _BarometerField=null;
		private string _ScoreField=null;
		private string _NACEField=null;
		private string _TurnoverField=null;
		private string _MarginField=null;
		private string _ResultField=null;
		private string _EmployeesField=null;
		private string _RegisteredContractorField=null;
		private string _AnnualAccountField=null;
		private string _JrcaNLField=null;
		private string _JrcaFRField=null;
		private string _ReportNLField=null;
		private string _ReportFRField=null;
		private string _ReportField=null;
		private string _StateField=null;
		private string _VATenabledField=null;
		private string _StartupDateField=null;
		private string _StartDate=null;
		private string _AddressChangeDateField=null;
		private string _FailedChangeDateField=null;
		private string _LatestChangeDateField=null;
		private string _ImportDate=null;
		/// <summary>
		/// The three warning fields can end up pointing at one list when the Warnings setter is
		/// used.
		/// </summary>
		private ArrayList _Warnings_NLField=null;
		private ArrayList _Warnings_FRField=null;
		private ArrayList _WarningsField=null;
		private ArrayList _PublicationsField=null;
		private Balans	_BalansField=null;
		private string  _CountryCodeField=null;
		private string  _PrefLangField=null;
		private ArrayList _RSZsField=null;
		private string _CreditLimitField=null;
		private string _CreditLimitInfoField=null;
		private string _StateInfoField=null;
		private string _EndDateField=null;
		private PaymentInfo _PaymentInfoField=null;

		#endregion

		#region public properties

		public string Vat
		{
			get
			{
				// A 9-character number gets a leading zero, so "123456789" reads back as
				// "0123456789"; any other length comes back unchanged. The Length check means a
				// value must be set before this getter is read.
				if (_VatField.Length==9)
				{return "0" + _VatField;}
				return _VatField; 
			} 
			set
			{_VatField= value;} 
		}

		public string Name
		{get{return _NameField;} set{_NameField= value;} }

		public string NameNL
		{get{if (_NameNLField==null || _NameNLField.Trim() == "") return _NameField; return _NameNLField; } set{_NameNLField= value;} }

		public string NameFR
		{get{if (_NameFRField == null || _NameFRField.Trim() == "") return _NameField; return _NameFRField; } set{_NameFRField= value;} }

		public string Mode
		{get{return _ModeField;} set{_ModeField= value;} }

		public string ModeID
		{get{return _ModeIDField;} set{_ModeIDField= value;} }

		public string JurVormNL
		{get{return _JurVormNLField;} set{_JurVormNLField= value;} }

		public string JurVormFR
		{get{return _JurVormFRField;} set{_JurVormFRField= value;} }

		public string JurForm
		{get{return _JurFormField;} set{_JurFormField= value; _JurVormFRField = value; _JurVormNLField = value;} }

		public string JurVormID
		{get{return _JurVormIDField;} set{_JurVormIDField= value;} }

		public string JurFormID
		{get{return _JurFormIDField;} set{_JurFormIDField= value; _JurVormIDField = value;} }

		public string Street
		{get{return _StreetField;} set{_StreetField= value;} }

		public string StreetNL
		{get{if (_StreetNLField == null || _StreetNLField.Trim() == "") return _StreetField; return _StreetNLField; } set{_StreetNLField= value;} }
		
		public string StreetFR
		{get{if (_StreetFRField == null || _StreetFRField.Trim() == "") return _StreetField; return _StreetFRField; } set{_StreetFRField= value;} }

		public string Nr
		{get{return _NrField;} set{_NrField= value;} }

		public string PostalCode
		{get{return _PostalCodeField;} set{_PostalCodeField= value;} }

		public string City
		{get{return _CityField;} set{_CityField= value;} }
		
		public string CityNL
		{get{if (_CityNLField == null || _CityNLField.Trim() == "") return _CityField; return _CityNLField; }  set{_CityNLField = value;} }
		
		public string CityFR
		{get{if (_CityFRField == null || _CityFRField.Trim() == "") return _CityField; return _CityFRField; } set{_CityFRField= value;} }

		public string sBarometer
		{
			get { return _BarometerField; } 
			set {_BarometerField= value; } 
		}
		public string Score
		{
			get { return _ScoreField; }
			// Also sets the barometer, so dbleBarometer, imgBarometer and picBarometer follow the
			// score.
			set { _ScoreField = value; _BarometerField = value; }
		}
			


		public double dbleBarometer	{
			get{
				if (_BarometerField!=null)
				{
					// The parsed value is divided by 10, so "-7" gives -0.7 and "25" gives 2.5.
					// double.Parse uses the current culture and throws on non-numeric text.
					return System.Convert.ToDouble( double.Parse(_BarometerField)/10);
				}
				else
					return -11.0;
			} 
		}

		public IPictureDisp picBarometer	{
			get{
				// Reads imgBarometer, which loads a new Bitmap from the embedded resource on each
				// read, and converts it to an OLE IPictureDisp for COM callers; yields null when
				// no matching image exists.
				if (imgBarometer==null)
					return null;
				else
					return PictureDispConverter.ToIPictureDisp(imgBarometer);
			} 
		}

		public Image imgBarometer	{
			get{
				Stream str;
				// Embedded resource names take the form of the default namespace plus the folder
				// path, so the image files must stay under Resources with Embedded Resource build
				// action.
				string resName="LinkToCW.Resources.";
				Assembly MyAssembly=Assembly.GetExecutingAssembly(); 	
					
				if (_BarometerField != null)
				{  
					// Single digits are zero-padded to two places: "0" becomes nul-00.png, "-5"
					// becomes neg-05.png, "-12" becomes neg-12.png, "7" becomes pos-07.png and
					// "12" becomes pos-12.png.
					if (_BarometerField=="0")
					{ resName=resName+"nul-00.png"; }
					else if (_BarometerField.StartsWith("-"))
					{
						if (_BarometerField.Length==2)
						{  resName=resName+"neg-0"+_BarometerField.Substring(1)+".png"; }
						else
						{  resName=resName+"neg"+_BarometerField+".png"; }
					}
					else
					{
						if (_BarometerField.Length==1)
						{ resName=resName+"pos-0"+_BarometerField+".png"; }
						else
						{ resName=resName+"pos-"+_BarometerField+".png"; }
					}
					              		
					// Returns null when no resource has the built name, for example for a value
					// outside the range of bundled images, and the getter then returns null rather
					// than throwing.
					str= MyAssembly.GetManifestResourceStream(resName);
			
					if (str==null)
						return null;
					else
						return new System.Drawing.Bitmap(str);
				}
				return null; 
				}
			}

		public string NACE
		{get{return _NACEField;} set{_NACEField= value;} }

		public string Turnover
		{get{if (_TurnoverField==null || _TurnoverField.Trim() == "" ) return "0"; 
				if (CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator.Equals(","))
					return _TurnoverField.Replace(".",",");
				else
					return _TurnoverField.Replace(",",".");
			
			} set{_TurnoverField= value;} }

		public string Margin
		{get{if (_MarginField==null || _MarginField.Trim() == "" ) return "0"; 
				if (CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator.Equals(","))
					return _MarginField.Replace(".",",");
				else
					return _MarginField.Replace(",",".");
			} set{_MarginField= value;} }

		public string Result
		{get{if (_ResultField==null || _ResultField.Trim() == "" ) return "0"; 
				if (CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator.Equals(","))
					return _ResultField.Replace(".",",");
				else
					return _ResultField.Replace(",",".");
			} set{_ResultField= value;} }

		public string Employees
		{get{return _EmployeesField;} set{_EmployeesField= value;} }

		public Balans Balans
		{	get{return _BalansField;} 
			set
			{
				// The field is set first because the lines below read it back through the
				// property. The assigned Balans and its Year must be non-null, because Year's
				// members are read without checks.
				_BalansField = value;
				// Only non-blank year values replace the current Turnover, Margin, Result and
				// Employees. A blank Rub70, for example, keeps a Turnover set earlier.
				if (this.Balans.Year.Rub70 != null && this.Balans.Year.Rub70.Trim() != "") _TurnoverField = this.Balans.Year.Rub70;
				if (this.Balans.Year.Rub9800 != null && this.Balans.Year.Rub9800.Trim() != "") _MarginField = this.Balans.Year.Rub9800;
				if (this.Balans.Year.Rub9904 != null && this.Balans.Year.Rub9904.Trim() != "") _ResultField = this.Balans.Year.Rub9904;
				if (this.Balans.Year.Rub9086 != null && this.Balans.Year.Rub9086.Trim() != "") _EmployeesField = this.Balans.Year.Rub9086;
			} 
		}

		public string strRub1015
		{
			get
			{
				// Returns "" if Balans, its Year or Rub10_15 is missing. The value is converted to
				// whichever of "," or "." the culture uses, and it is returned untouched when the
				// culture uses some other separator.
				if (this.Balans != null) 
					if (this.Balans.Year != null) 
						if (this.Balans.Year.Rub10_15 != null)
						if (CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator.Equals(","))
							return this.Balans.Year.Rub10_15.Replace(".",",");
						else if (CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator.Equals("."))
							return this.Balans.Year.Rub10_15.Replace(",",".");
						else	
							return this.Balans.Year.Rub10_15;
						else
							return "";
					else
						return "";
				else
					return "";
			}
		}

		public string LastYear
		{
			get
			{
				// Returns "" instead of null when any link in Balans.Year.YearValue is missing.
				// ClosingDate below does the same.
				if (this.Balans != null) 
					if (this.Balans.Year != null) 
						if (this.Balans.Year.YearValue != null)
						return this.Balans.Year.YearValue;
						else
							return "";
					else
						return "";
				else
					return "";
			}
		}

		public string ClosingDate
		{
			get
			{
				if (this.Balans != null) 
					if (this.Balans.Year != null) 
						if (this.Balans.Year.ClosingDate != null)
							return this.Balans.Year.ClosingDate;
						else
							return "";
					else
						return "";
				else
					return "";
			}
		}

		public double dblEmployees
		{
			get
			{
				// A missing employee count reads as 0.
				if (_EmployeesField==null)
					return 0;
				else
				{
					// Instead of parsing a decimal point, this drops the dot and divides by 10
					// raised to the number of digits after it. For example, "12.5" becomes 125 /
					// 10^(4-2-1) = 12.5. Integer parsing works the same under any culture's
					// decimal separator.
					if (_EmployeesField.Contains("."))
						return double.Parse(_EmployeesField.Replace(".",""))/(Math.Pow(10,(_EmployeesField.Length-_EmployeesField.IndexOf(".")-1)));
					else
						return double.Parse(_EmployeesField);
				}
					 
			}
		}

		public string RegisteredContractor
		{get{return _RegisteredContractorField;} set{_RegisteredContractorField= value;} }

		public string AnnualAccount
		{get{return _AnnualAccountField;} set{_AnnualAccountField= value;} }

		public string JrcaNL
		{get{return _JrcaNLField;} set{_JrcaNLField= value;} }

		public string JrcaFR
		{get{return _JrcaFRField;} set{_JrcaFRField= value;} }

		public string ReportNL
		{get{if (_ReportNLField==null) return ""; else return _ReportNLField;} set{_ReportNLField= value;} }

		public string ReportFR
		{get{if (_ReportFRField==null) return ""; else return _ReportFRField;} set{_ReportFRField= value;} }

		public string Report
		{
			get{if (_ReportField==null) return ""; else return _ReportField;} 
			set{_ReportField= value;
				if (_ReportField==null)
				{
					_ReportFRField = null;
					_ReportNLField= null;
				}
				else
				{
				// The URL is treated as French only when "lang=F" appears after position 0. The
				// other language's copy is made by swapping the parameter, so "x?lang=F" also
				// gives NL "x?lang=N". Any other value is taken as Dutch and the French copy is
				// derived from it. A later ReportNL or ReportFR assignment overrides just that
				// copy.
				if (_ReportField.IndexOf("lang=F")>0)
					{
						_ReportFRField = value;
						_ReportNLField= _ReportField.Replace("lang=F","lang=N");						
					}
					else
					{ 
						_ReportFRField = _ReportField.Replace("lang=N","lang=F");
						_ReportNLField= value;
					}
				}
				} 
		}

		public string State
		{get{return _StateField;} set{_StateField= value;} }

		public string VATenabled
		{get{return _VATenabledField;} set{_VATenabledField= value;} }

		public string StartupDate
		{get{return _StartupDateField;} set{_StartupDateField= value;} }

		public string StartDate
		{get{return _StartDate;} set{_StartDate= value; _StartupDateField = value;} }

		public string AddressChangeDate
		{get{return _AddressChangeDateField;} set{_AddressChangeDateField= value;} }	

		public string FailedChangeDate
		{get{if (_FailedChangeDateField==null || _FailedChangeDateField.Trim() == "") {if (_StateField == "50") return "1"; } return _FailedChangeDateField;} set{_FailedChangeDateField= value;} }	

		public string LatestChangeDate
		{get{return _LatestChangeDateField;} set{_LatestChangeDateField= value;} }

		public string ImportDate
		{get{return _ImportDate;} set{_ImportDate= value;} }

		public ArrayList Warnings_NL
		{get{return _Warnings_NLField;} set{_Warnings_NLField= value;} }

		public ArrayList Warnings_FR
		{get{return _Warnings_FRField;} set{_Warnings_FRField= value;} }

		public ArrayList Warnings
		{get{return _WarningsField;} set{ _WarningsField= value; _Warnings_FRField= value; _Warnings_NLField= value;} }

		/// <summary>
		/// These count methods return 0 when the list was never assigned, so callers need not test
		/// the list for null first.
		/// </summary>
		public int NbrWarningsFr()
		{
			if (_Warnings_FRField==null) return 0;
			return _Warnings_FRField.Count;
		}

		public int NbrWarningsNL()
		{
			if (_Warnings_NLField==null) return 0;
			return _Warnings_NLField.Count;
		}

		public int NbrWarnings()
		{
			if (_WarningsField==null) return 0;
			return _WarningsField.Count;
		}

		public ArrayList Publications
		{get{return _PublicationsField;} set{_PublicationsField= value;} }

		public int NbrPublications()
		{
			if (_PublicationsField==null) return 0;
			return _PublicationsField.Count;
		}

		public ArrayList RSZs
		{get{return _RSZsField;} set{_RSZsField= value;} }

		public int NbrRSZs()
		{
			if (_RSZsField==null) return 0;
			return _RSZsField.Count;
		}

		public string CountryCode
		{get{return _CountryCodeField;} set{_CountryCodeField= value;} }

		public string PrefLang
		{get{return _PrefLangField;} set{_PrefLangField= value;} }

		public string CreditLimit
		{get{if (_CreditLimitField!=null && _CreditLimitField.Trim()!="") return _CreditLimitField; else return "0";} set{_CreditLimitField= value;} }

		public string CreditLimitInfo
		{get{return _CreditLimitInfoField;} set{_CreditLimitInfoField= value;} }

		public string StateInfo
		{get{return _StateInfoField;} set{_StateInfoField= value;} }

		public string EndDate
		{get{return _EndDateField;} set{_EndDateField= value;} }

		public PaymentInfo PaymentData
		{get {return _PaymentInfoField;} set{_PaymentInfoField = value;} }

		public bool PaymentInfoExist
		{
			get
			{if (_PaymentInfoField != null)
					return true;
			else
				return false;}
		}

		public double dblPayment0_30
		{
			get
			{
				// Without payment data every bucket reads 0. With payment data, the matching Perc
				// string must be non-null, because Contains is called on it directly.
				if (!PaymentInfoExist) 
					return 0;
				else
				{if (_PaymentInfoField.Perc_0_30Field.Contains("."))
					return double.Parse(_PaymentInfoField.Perc_0_30Field.Replace(".",""))/(Math.Pow(10,(_PaymentInfoField.Perc_0_30Field.Length-_PaymentInfoField.Perc_0_30Field.IndexOf(".")-1)));
				else if (_PaymentInfoField.Perc_0_30Field.Contains(","))
					return double.Parse(_PaymentInfoField.Perc_0_30Field.Replace(",",""))/(Math.Pow(10,(_PaymentInfoField.Perc_0_30Field.Length-_PaymentInfoField.Perc_0_30Field.IndexOf(",")-1)));
				else
					return double.Parse(_PaymentInfoField.Perc_0_30Field);}
					
			}
		}

		public double dblPayment30_60
		{
			get
			{
				if (!PaymentInfoExist) 
					return 0;
				else
				{if (_PaymentInfoField.Perc_30_60Field.Contains("."))
					return double.Parse(_PaymentInfoField.Perc_30_60Field.Replace(".",""))/(Math.Pow(10,(_PaymentInfoField.Perc_30_60Field.Length-_PaymentInfoField.Perc_30_60Field.IndexOf(".")-1)));
				else if (_PaymentInfoField.Perc_30_60Field.Contains(","))
					return double.Parse(_PaymentInfoField.Perc_30_60Field.Replace(",",""))/(Math.Pow(10,(_PaymentInfoField.Perc_30_60Field.Length-_PaymentInfoField.Perc_30_60Field.IndexOf(",")-1)));
				else
					return double.Parse(_PaymentInfoField.Perc_30_60Field);}
			}
		}

		public double dblPayment60_90
		{
			get
			{
				if (!PaymentInfoExist) 
					return 0;
				else
				{if (_PaymentInfoField.Perc_60_90Field.Contains("."))
					return double.Parse(_PaymentInfoField.Perc_60_90Field.Replace(".",""))/(Math.Pow(10,(_PaymentInfoField.Perc_60_90Field.Length-_PaymentInfoField.Perc_60_90Field.IndexOf(".")-1)));
				else if (_PaymentInfoField.Perc_60_90Field.Contains(","))
					return double.Parse(_PaymentInfoField.Perc_60_90Field.Replace(",",""))/(Math.Pow(10,(_PaymentInfoField.Perc_60_90Field.Length-_PaymentInfoField.Perc_60_90Field.IndexOf(",")-1)));
				else
					return double.Parse(_PaymentInfoField.Perc_60_90Field);}
			}
		}

		public double dblPayment90_120
		{
			get
			{
				if (!PaymentInfoExist) 
					return 0;
				else
				{if (_PaymentInfoField.Perc_90_120Field.Contains("."))
					return double.Parse(_PaymentInfoField.Perc_90_120Field.Replace(".",""))/(Math.Pow(10,(_PaymentInfoField.Perc_90_120Field.Length-_PaymentInfoField.Perc_90_120Field.IndexOf(".")-1)));
				else if (_PaymentInfoField.Perc_90_120Field.Contains(","))
					return double.Parse(_PaymentInfoField.Perc_90_120Field.Replace(",",""))/(Math.Pow(10,(_PaymentInfoField.Perc_90_120Field.Length-_PaymentInfoField.Perc_90_120Field.IndexOf(",")-1)));
				else
					return double.Parse(_PaymentInfoField.Perc_90_120Field);}
			}
		}

		public double dblPayment120_160
		{
			get
			{
				if (!PaymentInfoExist) 
					return 0;
				else
				{if (_PaymentInfoField.Perc_120_160Field.Contains("."))
					return double.Parse(_PaymentInfoField.Perc_120_160Field.Replace(".",""))/(Math.Pow(10,(_PaymentInfoField.Perc_120_160Field.Length-_PaymentInfoField.Perc_120_160Field.IndexOf(".")-1)));
				else if (_PaymentInfoField.Perc_120_160Field.Contains(","))
					return double.Parse(_PaymentInfoField.Perc_120_160Field.Replace(",",""))/(Math.Pow(10,(_PaymentInfoField.Perc_120_160Field.Length-_PaymentInfoField.Perc_120_160Field.IndexOf(",")-1)));
				else
					return double.Parse(_PaymentInfoField.Perc_120_160Field);}
			}
		}

		public double dblPayment160plus
		{
			get
			{
				if (!PaymentInfoExist) 
					return 0;
				else
				{if (_PaymentInfoField.Perc_160plusField.Contains("."))
					return double.Parse(_PaymentInfoField.Perc_160plusField.Replace(".",""))/(Math.Pow(10,(_PaymentInfoField.Perc_160plusField.Length-_PaymentInfoField.Perc_160plusField.IndexOf(".")-1)));
				else if (_PaymentInfoField.Perc_160plusField.Contains(","))
					return double.Parse(_PaymentInfoField.Perc_160plusField.Replace(",",""))/(Math.Pow(10,(_PaymentInfoField.Perc_160plusField.Length-_PaymentInfoField.Perc_160plusField.IndexOf(",")-1)));
				else
					return double.Parse(_PaymentInfoField.Perc_160plusField);}
			}
		}

		#endregion


	}

	/// <summary>
	/// Holds the percentage strings that the dblPayment properties of CompanyData parse, plus a
	/// warning text and a URL.
	/// </summary>
	public class PaymentInfo
	{

		#region Fields for this class

		private string _paymentInfoWarningField=null;
		private string _paymentInfoURLField=null;
		private string _Perc_0_30Field=null;
		private string _Perc_30_60Field=null;
		private string _Perc_60_90Field=null;
		private string _Perc_90_120Field=null;
		private string _Perc_120_160Field=null;
		private string _Perc_160plusField=null;

		#endregion
		#region public properties

		public string PaymentInfoWarningField
		{get{return _paymentInfoWarningField;} set{_paymentInfoWarningField= value;} }	
	
		public string PaymentInfoURLField
		{get{return _paymentInfoURLField;} set{_paymentInfoURLField= value;} }	

		public string Perc_0_30Field
		{get{return _Perc_0_30Field;} set{_Perc_0_30Field= value;} }	

		public string Perc_30_60Field
		{get{return _Perc_30_60Field;} set{_Perc_30_60Field= value;} }	

		public string Perc_60_90Field
		{get{return _Perc_60_90Field;} set{_Perc_60_90Field= value;} }	

		public string Perc_90_120Field
		{get{return _Perc_90_120Field;} set{_Perc_90_120Field= value;} }	

		public string Perc_120_160Field
		{get{return _Perc_120_160Field;} set{_Perc_120_160Field= value;} }	

		public string Perc_160plusField
		{get{return _Perc_160plusField;} set{_Perc_160plusField= value;} }	

		#endregion

	}


	/// <summary>
	/// Wraps one warning string as Item.
	/// </summary>
	public class Warning
	{
		#region Fields for this class

		private string _Warning;
		#endregion

		#region public properties

		public string Item
		{get{return _Warning;} set{_Warning= value;} }

		#endregion
	}

	/// <summary>
	/// Holds a set of figures for one year. Rub70, Rub9800, Rub9904 and Rub9086 feed the Turnover,
	/// Margin, Result and Employees fields of CompanyData when a Balans is assigned, and Rub10_15
	/// is read by strRub1015.
	/// </summary>
	public class YearTag
	{

		#region Fields for this class

		private string _YearValueField;
		private string _Rub10_15Field;
		private string _CloseDateField;
		private string _Rub70Field;
		private string _Rub9800Field;
		private string _Rub9904Field;
		private string _Rub9086Field;
		#endregion

		#region public properties

		public string YearValue
		{get{return _YearValueField;} set{_YearValueField= value;} }

		public string ClosingDate
		{get{return _CloseDateField;} set{_CloseDateField= value;} }

		public string Rub10_15
		{get{return _Rub10_15Field;} set{_Rub10_15Field= value;} }

		public string Rub70
		{get{return _Rub70Field;} set{_Rub70Field= value;} }

		public string Rub9800
		{get{return _Rub9800Field;} set{_Rub9800Field= value;} }

		public string Rub9904
		{get{return _Rub9904Field;} set{_Rub9904Field= value;} }

		public string Rub9086
		{get{return _Rub9086Field;} set{_Rub9086Field= value;} }

		#endregion

	}

	/// <summary>
	/// Only wraps one YearTag. The CompanyData properties that read through it check Year for null,
	/// except the Balans setter.
	/// </summary>
	public class Balans
	{
		#region Fields for this class

		private YearTag  _YearField;

		#endregion

		#region public properties

		public YearTag Year
		{get{return _YearField;} set{_YearField= value;} }

		#endregion

	}


	/// <summary>
	/// One date and text pair, as held in the RSZs list of CompanyData.
	/// </summary>
	public class RSZs
	{
		#region Fields for this class

		private string _rszDateField;
		private string _rszTextField;
		#endregion

		#region public properties

		public string rszDate
		{get{return _rszDateField;} set{_rszDateField= value;} }

		public string rszText
		{get{return _rszTextField;} set{_rszTextField= value;} }

		#endregion
	}


	/// <summary>
	/// Describes one publication, as held in the Publications list of CompanyData. The URL and PDF
	/// number fields start as null until they are set.
	/// </summary>
	public class Publications
	{

		#region Fields for this class

		private string _PubIDField;
		private string _PubTypeField;
		private string _PubDateField;
		private string _PubTextField;
		private string _PubLangField;
		private string _PDFNrField=null;
		private string _PDF_URLField=null;
		private string _JRCA_URLField=null;
		private string _RFT_URLField=null;
		#endregion

		#region public properties

		public string PubID
		{get{return _PubIDField;} set{_PubIDField= value;} }

		public string PubType
		{get{return _PubTypeField;} set{_PubTypeField= value;} }

		public string PubDate
		{get{return _PubDateField;} set{_PubDateField= value;} }

		public string PubText
		{get{return _PubTextField;} set{_PubTextField= value;} }

		public string PubLang
		{get{return _PubLangField;} set{_PubLangField= value;} }

		public string PDFNr
		{get{return _PDFNrField;} set{_PDFNrField= value;} }

		public string PDF_URL
		{get{return _PDF_URLField;} set{_PDF_URLField= value;} }

		public string JRCA_URL
		{get{return _JRCA_URLField;} set{_JRCA_URLField= value;} }

		public string RFT_URL
		{get{return _RFT_URLField;} set{_RFT_URLField= value;} }

		#endregion

	}
}
