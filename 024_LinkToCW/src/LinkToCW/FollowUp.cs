/*
 * Holds a follow-up response as an error code and description plus a list of followupCompany
 * entries, each with its list of new publications. The count methods return 0 for lists that were
 * never assigned. nbrFollowUp adds up each company's nbrNewPub to give the total number of new
 * publications.
 */
using System.Collections;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using System.Windows.Forms;
using Microsoft.Win32;
namespace LinkToCW
{
	/// <summary>
	/// AutoDual exposes every public member to COM clients through a generated dual interface.
	/// </summary>
	[ClassInterface(ClassInterfaceType.AutoDual)]
	public class FollowUp	{


		#region Fields for this class

		private string _ErrorCode=null;
		private string _ErrorDescription=null;
		private ArrayList _Company=null;


		#endregion

		#region public properties

		public string ErrorCode
		{get{return _ErrorCode;} set{_ErrorCode= value;} }

		public string ErrorDescription
		{get{return _ErrorDescription;} set{_ErrorDescription= value;} }

		public ArrayList Company
		{get{return _Company;} set{_Company= value;} }

		public int nbrCompany()
		{
			if (_Company==null) return 0;
			return _Company.Count;
		}

		public int nbrFollowUp()
		{
			int nbr=0;
			if (_Company==null) return 0;
			for (int i=0;i<_Company.Count;i++)
			{
				followupCompany comp= new followupCompany();
				// Each list element must be a followupCompany; any other type makes the cast throw
				// InvalidCastException.
				comp=((followupCompany)_Company[i]);
				nbr=nbr+comp.nbrNewPub();			
			}
			return nbr;
		}

		#endregion

	}


	public class followupCompany
	{
		#region Fields for this class
		private string _Vat;
		private string _Name;
		private ArrayList _Publication=null;
		#endregion

		#region public properties
		public string Vat
		{get{return _Vat;} set{_Vat= value;} }
		public string Name
		{get{return _Name;} set{_Name= value;} }
		public ArrayList NewPub
		{get{return _Publication;} set{_Publication= value;} }

		public int nbrNewPub()
		{
			// A company with no publication list counts as zero new publications.
			if (_Publication==null) return 0;
			return _Publication.Count;
		}
		#endregion
	}

}
