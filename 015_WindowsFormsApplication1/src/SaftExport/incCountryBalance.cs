/*
 * Builds, from two XML files, a table of account-number ranges for each account type, and answers
 * which type a given account number belongs to. CParameters reads the parameter file and keeps,
 * for the requested country, a name for each order-page number. ZALRINEXBalanceInternalXML then
 * reads that country's balance file. It turns each entry's OrderPage into a name through that
 * table and parses the entry's Interval and IntervalOut texts into padded bounds, stored in
 * CAccountType objects and, for in-ranges, in a flat SafTAccountType list. Find resolves an
 * "AccountType=..." expression against the stored ranges, where an out-range excludes a type even
 * when an in-range matches. Until ReadParamXML has loaded a balance file, Find returns null and
 * AccountTypeSaft is null.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Security.Cryptography;
using System.IO.MemoryMappedFiles;
using Obdalin.Database.Core.Sql.SafT;

namespace SaftExport
{
	/// <summary>
	/// One named account type with the account ranges that count for it and those that rule it out;
	/// bounds stay strings and are parsed to Int32 only when Find compares them.
	/// </summary>
	public class CAccountType
	{
        /// <summary>
        /// A pair of bounds; an empty AccountNumberTo means the interval is a single account equal
        /// to AccountNumberFrom.
        /// </summary>
        public class Interval
        {
            public Interval()
            {
                // Empty strings rather than null, so the != "" tests in Find and the To fallback
                // in the SafT list need no null checks.
                strAccountNumberFrom = "";
                strAccountNumberTo = "";
            }

            private string strAccountNumberFrom;

            public string AccountNumberFrom
            {
                get
                {
                    return strAccountNumberFrom;
                }
                set
                {
                    strAccountNumberFrom = value;
                }
            }

            private string strAccountNumberTo;

            public string AccountNumberTo
            {
                get
                {
                    return strAccountNumberTo;
                }
                set
                {
                    strAccountNumberTo = value;
                }
            }
        }

        /// <summary>
        /// Filled from the Interval text; Find needs a match here for a type to be returned.
        /// </summary>
        public List<Interval> AccountInInterval;
        /// <summary>
        /// Filled from the IntervalOut text; in Find a match here rules the type out, even when an
        /// in-range also matches.
        /// </summary>
        public List<Interval> AccountOutInterval;

        private string strName;

        public string Name
        {
            get
            {
                return strName;
            }
            set
            {
                strName = value;
            }
        }

        /// <summary>
        /// Creates both lists empty so CreateParam can add to them without checks.
        /// </summary>
        public CAccountType()
        {
            AccountInInterval = new List<Interval>();
            AccountOutInterval = new List<Interval>();
            strName = "";
        }
    }

	internal class CParameters
	{
		/// <summary>
		/// Pairs a type name with its order-page number; -1 marks an entry with no page, which
		/// FindNameFromOrderPage never returns.
		/// </summary>
		public class CAccounTypeLinkedToOrder
		{
			public CAccounTypeLinkedToOrder()
			{
				strName = "";
				nOrderPage = -1;
			}

			public string strName;

			public int nOrderPage;
		}

        /// <summary>
        /// Stays null until ReadParamXML finds the file; entries are unique by name, and the first
        /// page read for a name is the one kept.
        /// </summary>
        private List<CAccounTypeLinkedToOrder> m_accountType;

        internal List<CAccounTypeLinkedToOrder> AccountType
        {
            get
            {
                return m_accountType;
            }
            set
            {
                m_accountType = value;
            }
        }

		/// <summary>
		/// Name taken from the last Name element and still waiting for its OrderPage; a Country
		/// that differs from the requested code, or a stored OrderPage, sets it back to null.
		/// </summary>
		private string m_strAccountName;

		/// <summary>
		/// Does nothing when the file is missing, leaving the list null. XmlDocument.Load throws on
		/// malformed XML and that exception is not caught here. A repeat call keeps earlier entries
		/// and only adds names not yet present.
		/// </summary>
		public void ReadParamXML(string strPath, string strCountryCode)
		{
			if(System.IO.File.Exists(strPath))
			{
				XmlDocument XMLDoc = new XmlDocument();
				
				XMLDoc.Load(strPath);

				// The list is created only once the file exists, so a missing file leaves
				// FindNameFromOrderPage returning null for every page.
				if (m_accountType == null)
					m_accountType = new List<CAccounTypeLinkedToOrder>();

				CreateParam(XMLDoc, strCountryCode);
			}
		}

		/// <summary>
		/// Returns the stored name for the page, or null for -1, for no match, or when no file was
		/// loaded (the null list throws inside the try and the catch swallows it). Example: after a
		/// Name "Sales" followed by &lt;OrderPage value="3"/&gt;, 3 gives "Sales" and 4 gives null.
		/// </summary>
		public String FindNameFromOrderPage(int nOrder)
		{
			string strResult = null;
			if (nOrder != -1)
			{
				try
				{
					CAccounTypeLinkedToOrder accountTypeFound = m_accountType.Find(delegate(CAccounTypeLinkedToOrder account) { return account.nOrderPage != -1 && account.strName != null && account.strName != "" && account.nOrderPage == nOrder; });
					if (accountTypeFound != null)
					{
						strResult = accountTypeFound.strName;
					}
				}
				catch
				{ 
				}
			}
			return strResult;
		}

        /// <summary>
        /// Walks the XML tree depth-first. Within each element the children are read in document
        /// order, so a Name must come before its OrderPage. A call with nStart = j walks the
        /// current element's children from position j onward, treating each one as a container; the
        /// outer loop then goes on with the next child.
        /// </summary>
        private void CreateParam(XmlDocument XML, string strCountryCode, XmlNodeList nodelist = null, int nStart = 0)
        {
            if(nodelist == null)
            {
                if (XML == null)
                    return;

                nodelist = XML.ChildNodes;
            }
            
            for(int i = nStart; i < nodelist.Count; i ++)
			{
				// Skips the XML declaration node, whose Name is "xml".
				if(nodelist[i].Name.CompareTo("xml") != 0)
				{
					for(int j = 0; j < nodelist[i].ChildNodes.Count; j ++)
					{
						switch(nodelist[i].ChildNodes[j].Name)
						{
							case "Name":
								m_strAccountName = nodelist[i].ChildNodes[j].InnerText;
								break;
							case "Country":
                                    // A different country clears the pending name, so the next
                                    // OrderPage is ignored; on a match the siblings from here on
                                    // are walked recursively before the loop goes on.
                                    if (nodelist[i].ChildNodes[j].InnerText != strCountryCode)
                                    {
                                        m_strAccountName = null;
                                    }
                                    else
                                    {
                                        if (nodelist[i].ChildNodes != null && nodelist[i].ChildNodes.Count > 0)
                                        {
                                            CreateParam(null, strCountryCode, nodelist[i].ChildNodes, j);
                                            continue;
                                        }
                                    }
                                break;
							case "OrderPage":
								if(m_strAccountName != null)
								{
									if(nodelist[i].ChildNodes[j].Attributes != null && nodelist[i].ChildNodes[j].Attributes.Count > 0)
									{
										for(int k = 0; k < nodelist[i].ChildNodes[j].Attributes.Count; k ++)
										{
											// Only the attribute named value counts; for example
											// <OrderPage value="3"/> stores page 3 under the
											// pending name.
											if(nodelist[i].ChildNodes[j].Attributes[k].Name == "value")
											{
												CAccounTypeLinkedToOrder accountType = new CAccounTypeLinkedToOrder();
												try
												{
                                                    // A value that is not an integer throws; the catch
                                                    // skips the entry and the pending name stays set.
                                                    accountType.nOrderPage = Convert.ToInt32(nodelist[i].ChildNodes[j].Attributes[k].InnerText);
                                                    accountType.strName = m_strAccountName;

                                                    // A name already in the list is not added again, so
                                                    // its first page wins; the pending name is cleared
                                                    // either way, so one Name feeds at most one stored
                                                    // page.
                                                    if (m_accountType.Find(delegate(CAccounTypeLinkedToOrder account) { return account.strName != null && account.strName.CompareTo(m_strAccountName) == 0; }) == null)
                                                    {
                                                        m_accountType.Add(accountType);
                                                    }

                                                    m_strAccountName = null;
                                                    accountType = null;
                                                }
												catch{}
                                                accountType = null;
											}
										}
									}
								}
								break;
                            // For any other element, the child at j and the siblings after it are
                            // walked as containers, which reaches their own Name, Country and
                            // OrderPage children.
                            default:
                                CreateParam(null, strCountryCode, nodelist[i].ChildNodes, j);
                                continue;
						}
					}
				}
			}
		}
		
	}

	/// <summary>
	/// Loads one country's balance file and keeps its account types; m_param supplies the names for
	/// the order pages found there.
	/// </summary>
	internal class ZALRINEXBalanceInternalXML
	{
        /// <summary>
        /// Account types unique by name, in the order they were last updated; Find returns the
        /// first one that matches.
        /// </summary>
        private List<CAccountType> m_accountType;

        /// <summary>
        /// Flat copy of every in-range added, exposed through AccountTypeSaft; out-ranges are not
        /// copied here.
        /// </summary>
        private List<SafTAccountType> m_accountTypeSafT;
        
        //The class to take all parameters
		private CParameters m_param;
		/// <summary>
		/// Leaves all fields null; ReadParamXML creates them.
		/// </summary>
		public ZALRINEXBalanceInternalXML()
		{
        }

		/// <summary>
		/// Parameters are read only on the first call and reused afterwards, even for another
		/// country. Example: "C:\ZALRINEX" and "FR" load "C:\ZALRINEX\Resources\Org\BalanceInternal_FR.xml".
		/// </summary>
		public void ReadParamXML(string strZALRINEXPath, string strFAIAApplicationPath, string strCountryCode)
		{
			//Read a temporary parameters if there are not any
			if(m_param == null)
			{
				m_param = new CParameters();
				// strFAIAApplicationPath is used as the full path of the parameter file; if it is
				// missing, every order page later resolves to null and no account type gets
				// stored.
				m_param.ReadParamXML(strFAIAApplicationPath, strCountryCode);
			}

			//Read the parameter file
			if(!strZALRINEXPath.EndsWith("\\"))
				strZALRINEXPath += "\\";

            if (strCountryCode == "LU") //temporary waiting for adding "LX" in the Enviroment
                strCountryCode = strCountryCode + "X";

			// For example "C:\ZALRINEX" and "LU" give
			// "C:\ZALRINEX\Resources\Org\BalanceInternal_LUX.xml", because of the rename above.
			strZALRINEXPath = strZALRINEXPath + "Resources\\Org\\BalanceInternal_" + strCountryCode + ".xml";

			// A missing file leaves the lists as they were; on a repeat call the new file's ranges
			// are merged by name into the existing types.
			if(System.IO.File.Exists(strZALRINEXPath))
			{
				XmlDocument XMLDoc = new XmlDocument();
				
				XMLDoc.Load(strZALRINEXPath);

				if (m_accountType == null)
					m_accountType = new List<CAccountType>();

                if(m_accountTypeSafT == null)
                    m_accountTypeSafT = new List<SafTAccountType>();

				//Save earch interval for account types
				CreateParam(XMLDoc, strCountryCode);
			}

		} 

        /// <summary>
        /// Accepts text of the form AccountType=&lt;number&gt;: the left side is compared
        /// case-insensitively but is not trimmed, quotes are removed, and a 6-character value is
        /// padded with "00". Example: "AccountType='700105'" gives 70010500, which falls inside an
        /// in-range read as "700100/700199" and stored as 70010000 to 70019999. Returns the Name of
        /// the first type whose out-ranges miss the number and whose in-ranges hold it. Returns
        /// null when there is no "=", no value, another key, a non-numeric value or no match.
        /// </summary>
        public string Find(string strParamToSearch)
        {
			string strResult = null;

			int nPos = strParamToSearch.IndexOf("=");
			if(nPos != -1)
			{
				string strLeftParam = strParamToSearch.Substring(0, nPos);
				if(nPos + 1 < strParamToSearch.Length)
				{
					if(strLeftParam.ToUpper() == "ACCOUNTTYPE")
					{//AccountType = '700105'
						string strRightParam = strParamToSearch.Substring(nPos + 1);
						try
						{
							strRightParam = strRightParam.Replace("'","");
							// Only exactly 6 characters are padded; values of any other length are
							// converted as given.
							if(strRightParam.Length == 6)
								strRightParam = strRightParam + "00";
							// A padded 8-digit value fits in Int32; a non-numeric value throws
							// here and the outer catch leaves the result null.
							Int32 nParam = Convert.ToInt32(strRightParam);
							CAccountType accountType = m_accountType.Find(
								delegate(CAccountType accounttocheck) { 
									// The out-list test comes first in the && chain, so a type is
									// skipped as soon as one of its out-ranges holds the number.
									return accounttocheck.Name != null && accounttocheck.AccountInInterval != null && accounttocheck.AccountOutInterval.Find(
										delegate(CAccountType.Interval intervaltocheck) {
											try
											{
												// An interval with an empty From never matches, and
												// one whose bounds do not parse as Int32 counts as
												// no match through the catch.
												if(intervaltocheck.AccountNumberFrom != "")
												{
													Int32 nMinVal = Convert.ToInt32(intervaltocheck.AccountNumberFrom);
													// -1 stands for "no upper bound given", and then
													// only an exact hit on From matches; when both
													// bounds exist they are inclusive.
													Int32 nMaxVal = -1;

													if(intervaltocheck.AccountNumberTo != "")
													{
														nMaxVal = Convert.ToInt32(intervaltocheck.AccountNumberTo);
													}

													if(nMaxVal != -1)
													{
														if(nMinVal <= nParam && nParam <= nMaxVal)
															return true;
													}
													else if(nParam == nMinVal)
													{
														return true;
													}
                                                }
                                            }
											catch{}
										return false;
									}) == null && 
									accounttocheck.AccountInInterval.Find(
										delegate(CAccountType.Interval intervaltocheck) {
											try
											{
												// Same test as for the out-ranges, applied to the
												// in-ranges.
												if(intervaltocheck.AccountNumberFrom != "")
												{
													Int32 nMinVal = Convert.ToInt32(intervaltocheck.AccountNumberFrom);
													Int32 nMaxVal = -1;
                                                        
													if(intervaltocheck.AccountNumberTo != "")
													{
														nMaxVal = Convert.ToInt32(intervaltocheck.AccountNumberTo);
													}
                                                        
													if(nMaxVal != -1)
													{
														if(nMinVal <= nParam && nParam <= nMaxVal)
															return true;
													}
													else if(nParam == nMinVal)
													{
														return true;
													}
                                                }
                                            }
											catch{}
											return false;
									}) != null;
									}); 
							if(accountType != null)
							{
								strResult = accountType.Name;
							}
						}
						catch
						{ 
						}
					}
				}
			}
			return strResult;
        }
    
        /// <summary>
        /// Scans each element's children for OrderPage, Interval and IntervalOut texts. When
        /// OrderPage and Interval are both present, it stores the ranges under the name that
        /// m_param gives for that page. Any exception, such as a non-numeric OrderPage, is caught
        /// per element and ends that element's work, though ranges already added stay.
        /// </summary>
        private void CreateParam(XmlDocument XML, string strCountryCode, XmlNodeList nodelist = null, int nStart = 0)
        {
            if(nodelist == null)
            {
                if (XML == null)
                    return;

                nodelist = XML.ChildNodes;
            }

            for (int i = nStart; i < nodelist.Count; i++)
			{
				if(nodelist[i].Name.CompareTo("xml") != 0)
				{
					//Take all the parameters -> OrderPage, Interval and/or IntervalOut
						
					string strOrderPage = null;
					string strInInterval = null;
					string strOutInterval = null;

					for(int j = 0; j < nodelist[i].ChildNodes.Count; j ++)
					{
						switch(nodelist[i].ChildNodes[j].Name)
						{
                            case "Heading":
                                // A Heading child makes the recursive call walk that Heading and
                                // the siblings after it as entries, each with its own OrderPage
                                // and Interval children.
                                CreateParam(null, strCountryCode, nodelist[i].ChildNodes, j);
                                break;
							case "OrderPage":
								// Here OrderPage is read as element text, unlike the value
								// attribute used in the parameter file.
								strOrderPage = nodelist[i].ChildNodes[j].InnerText;
								break;
							case "Interval":
								strInInterval = nodelist[i].ChildNodes[j].InnerText;
								break;
							case "IntervalOut":
								strOutInterval = nodelist[i].ChildNodes[j].InnerText;
								break;
						}
					}

					// An entry without an Interval element is ignored, even if it has an
					// IntervalOut.
					if(strOrderPage != null && strInInterval != null)
					{
						try
						{
							string strNameForOrder = m_param.FindNameFromOrderPage(Convert.ToInt32(strOrderPage));

							// A page with no name in the parameters stores nothing, and neither
							// does any page when no parameter file was read.
							if(strNameForOrder != null && strNameForOrder != "")
							{
								//The name for the list interval to find
								CAccountType accountToCheck = m_accountType.Find(delegate(CAccountType accountType) { return accountType.Name != null && accountType.Name.CompareTo(strNameForOrder) == 0; });
								
								// Types are merged by name: a second entry with the same name adds
								// its ranges to the same object.
								if(accountToCheck == null)
								{
									accountToCheck = new CAccountType();
									accountToCheck.Name = strNameForOrder;
                                }

                                //Work with values(I or O)

                                if (strInInterval != "")
								{
									int nPos = strInInterval.IndexOf(";");
									// Each piece before a ";" is a From/To pair or a single
									// number, and these pieces are added without a duplicate
									// check. Example: "4000/4099;4500" gives 400000 to 409999, and
									// "4500" is left as the tail.
									while(nPos != -1)
									{
										string strValue = strInInterval.Substring(0, nPos);
										int nTemp = strValue.IndexOf("/");

                                        CAccountType.Interval interval = new CAccountType.Interval();

                                        if(nTemp != -1)//It's an interval
										{
											// A trailing "/" leaves AccountNumberTo empty, so the
											// piece acts as a single account.
											if(nTemp + 1 < strValue.Length)
											{
                                                interval.AccountNumberTo = strValue.Substring(nTemp + 1);

                                                // To gets "99" and From gets "00" once each, so the
                                                // 6-digit bounds 700100/700199 become
                                                // 70010000/70019999 and cover every 8-digit account
                                                // that starts with 7001; shorter input stays shorter
                                                // than 8 characters.
                                                if(interval.AccountNumberTo.Length < 8)
                                                    interval.AccountNumberTo = interval.AccountNumberTo + "99";
											}

											//Account From
                                            interval.AccountNumberFrom = strValue.Substring(0, nTemp);
                                            
											if(interval.AccountNumberFrom.Length < 8)
                                                interval.AccountNumberFrom = interval.AccountNumberFrom + "00";
										}
										else//value unit
										{
                                            interval.AccountNumberFrom = strValue;

                                            if (interval.AccountNumberFrom.Length < 8)
                                                interval.AccountNumberFrom = interval.AccountNumberFrom + "00";
                                        }

                                        accountToCheck.AccountInInterval.Add(interval);

                                        // Each in-range is also added to the flat SafT list with
                                        // the same padded bounds; a single account has no To, so
                                        // it gets its From as To there.
                                        m_accountTypeSafT.Add(new SafTAccountType() { Name = accountToCheck.Name, AccountNumberFrom = interval.AccountNumberFrom, AccountNumberTo = interval.AccountNumberTo != "" ? interval.AccountNumberTo : interval.AccountNumberFrom });

										strInInterval = strInInterval.Substring(nPos + 1);
										nPos = strInInterval.IndexOf(";");
                                    }

									// The text after the last ";" (or the whole text when there is
									// none) is added only if no in-range with the same From and To
									// exists yet.
									if(strInInterval != "")
									{
										nPos = strInInterval.IndexOf("/");
										CAccountType.Interval interval = new CAccountType.Interval();

                                        if (nPos != -1)//It's an interval
										{
											if(nPos + 1 < strInInterval.Length)
											{
                                                interval.AccountNumberTo = strInInterval.Substring(nPos + 1);

                                                if(interval.AccountNumberTo.Length < 8)
                                                    interval.AccountNumberTo = interval.AccountNumberTo + "99";
                                            }

											//Account From
                                            interval.AccountNumberFrom = strInInterval.Substring(0, nPos);
											
											if(interval.AccountNumberFrom.Length < 8)
                                                interval.AccountNumberFrom = interval.AccountNumberFrom + "00";
										}
										else//value unit
                                        {
                                            interval.AccountNumberFrom = strInInterval;

                                            if (interval.AccountNumberFrom.Length < 8)
                                                interval.AccountNumberFrom = interval.AccountNumberFrom + "00";
                                        }

                                        if (accountToCheck.AccountInInterval.Find(delegate (CAccountType.Interval intervalToCheck)
                                        {
                                            bool bResult = false;
                                            if (intervalToCheck.AccountNumberFrom != null)
                                            {
                                                bResult = intervalToCheck.AccountNumberFrom.CompareTo(interval.AccountNumberFrom) == 0;

                                                if(bResult && intervalToCheck.AccountNumberTo != null && interval.AccountNumberTo != null)
                                                    bResult = intervalToCheck.AccountNumberTo.CompareTo(interval.AccountNumberTo) == 0;
                                            }
                                            return bResult;
                                        }) == null)
                                        {
                                            accountToCheck.AccountInInterval.Add(interval);

                                            m_accountTypeSafT.Add(new SafTAccountType() { Name = accountToCheck.Name, AccountNumberFrom = interval.AccountNumberFrom, AccountNumberTo = interval.AccountNumberTo != "" ? interval.AccountNumberTo : interval.AccountNumberFrom });
                                        }
                                    }
								}

                                //OutInterval
                                
								if(strOutInterval != null && strOutInterval != "")
								{
									int nPos = strOutInterval.IndexOf(";");
									while(nPos != -1)
									{
										string strValue = strOutInterval.Substring(0, nPos);
										int nTemp = strValue.IndexOf("/");

                                        CAccountType.Interval interval = new CAccountType.Interval();

                                        if (nTemp != -1)//It's an interval
										{
											if(nTemp + 1 < strValue.Length)
											{
                                                interval.AccountNumberTo = strValue.Substring(nTemp + 1);

                                                if(interval.AccountNumberTo.Length < 8)
                                                    interval.AccountNumberTo = interval.AccountNumberTo + "99";
											}

											//Account From
                                            interval.AccountNumberFrom = strValue.Substring(0, nTemp);

											if(interval.AccountNumberFrom.Length < 8)
                                                interval.AccountNumberFrom = interval.AccountNumberFrom + "00";
										}
										else//value unit
                                        {
                                            interval.AccountNumberFrom = strValue;

                                            if (interval.AccountNumberFrom.Length < 8)
                                                interval.AccountNumberFrom = interval.AccountNumberFrom + "00";
                                        }

                                        accountToCheck.AccountOutInterval.Add(interval);

										strOutInterval = strOutInterval.Substring(nPos + 1);
										nPos = strOutInterval.IndexOf(";");
                                    }

									if(strOutInterval != "")
									{
										nPos = strOutInterval.IndexOf("/");
										CAccountType.Interval interval = new CAccountType.Interval();
                                        
										if(nPos != -1)//It's an interval
										{
											if(nPos + 1 < strOutInterval.Length)
											{
                                                interval.AccountNumberTo = strOutInterval.Substring(nPos + 1);

                                                if(interval.AccountNumberTo.Length < 8)
                                                    interval.AccountNumberTo = interval.AccountNumberTo + "99";
											}

											//Account From
                                            interval.AccountNumberFrom = strOutInterval.Substring(0, nPos);

											// In the out tail a short From gets "00" up to twice,
											// so "4000" becomes "40000000"; To still gets "99"
											// only once.
											if(interval.AccountNumberFrom.Length < 8)
                                            {
                                                interval.AccountNumberFrom = interval.AccountNumberFrom + "00";

                                                if (interval.AccountNumberFrom.Length < 8)
                                                    interval.AccountNumberFrom = interval.AccountNumberFrom + "00";
                                            }
										}
										else//value unit
                                        {
                                            interval.AccountNumberFrom = strOutInterval;

                                            if (interval.AccountNumberFrom.Length < 8)
                                            {
                                                interval.AccountNumberFrom = interval.AccountNumberFrom + "00";

                                                if (interval.AccountNumberFrom.Length < 8)
                                                    interval.AccountNumberFrom = interval.AccountNumberFrom + "00";
                                            }
                                        }

                                        accountToCheck.AccountOutInterval.Add(interval);
									}
								}

                                // Remove then Add appends a new type, or moves an existing one to
                                // the end; for a new object Remove changes nothing.
                                m_accountType.Remove(accountToCheck);
                                m_accountType.Add(accountToCheck);

                            }

                        }
						catch{}
					}
				}
			}
		}

        /// <summary>
        /// Null until a balance file has been read.
        /// </summary>
        public List<SafTAccountType> AccountTypeSaft
        {
            get
            {
                return m_accountTypeSafT;
            }
        }

    }
}
