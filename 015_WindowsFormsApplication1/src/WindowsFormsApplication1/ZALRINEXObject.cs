/*
 * Evaluates a filter condition written as text, such as "Amount >= 5 and (Type = 'A' or Code IN
 * ('X','Y'))", to a bool. getConditions cuts the text into comparison pieces and the tokens "(",
 * ")", " AND " and " OR ". isValue then replaces each comparison with "True" or "False", asking
 * getValue for a field's value. GetResultFromCondition and GetOperand fold the resulting token
 * list from left to right, recursing into parentheses. getValue and getTypeOfField are virtual and
 * return null here, so a field name is compared as literal text unless a derived class overrides
 * them.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace WindowsFormsApplication1
{
    class ZALRINEXObject
    {
        /// <summary>
        /// isValue passes the trimmed left side of each comparison here; a null result makes it
        /// compare that text itself.
        /// </summary>
        public virtual string getValue(string strFieldName, string strCondition, int nFieldPos = -1){ return null; }
        public virtual Type getTypeOfField(string strFielName){ return null; }

        /// <summary>
        /// Returns the position of the earliest "(", ")", " or " or " and " at or after nIndex,
        /// matched case-insensitively, and puts the matched separator into strFoundSep in its
        /// lowercase form. Returns -1 when there is none, leaving strFoundSep unchanged. On equal
        /// positions the earlier array entry wins, since only a strictly smaller position replaces
        /// it. The word separators need a space on each side.
        /// </summary>
        private int getFirstOperandOrSeparator(string strCondition, ref string strFoundSep, int nIndex = 0)
        {
            string[] arrayOperand = { "(", ")", " or ", " and " };
            int nFoundPos = -1;

            for (int i = 0; i < arrayOperand.Length; i ++)
            {
                int nPos = strCondition.ToUpper().IndexOf(arrayOperand[i].ToUpper(), nIndex);

                if (nPos != -1)
                {
                    if (nFoundPos == -1)
                    {
                        nFoundPos = nPos;
                        strFoundSep = arrayOperand[i];
                    }
                    else if (nPos < nFoundPos)
                    {
                        nFoundPos = nPos;
                        strFoundSep = arrayOperand[i];
                    }
                }
            }

            return nFoundPos;
        }

        /// <summary>
        /// Returns null for null or empty input. Example: "A = 1 and (B &gt; 2 or C = 3)" gives "A
        /// = 1", " AND ", "(", " B &gt; 2", " OR ", "C = 3 ", ")", " ": the blank piece before "("
        /// is dropped, but the trailing blank is kept.
        /// </summary>
        public List<string> getConditions(string strCondition)
        {
            List<string> listConditions = null;

            if (strCondition != null && strCondition != "")
            {
                listConditions = new List<string>();
                strCondition = strCondition.Replace("(", " ( ");//Add space to be able to cut the block when find "AND" and "OR" ?
                strCondition = strCondition.Replace(")", " ) ");
                string strFoundSeparator = "";
                int nFoundPos = getFirstOperandOrSeparator(strCondition, ref strFoundSeparator);

                while (nFoundPos != -1)
                {
                    string strValidCondition = strCondition.Substring(0, nFoundPos);

                    // Empty or single-space text between two separators is not kept.
                    if(strValidCondition != "" && strValidCondition != " ")
                        listConditions.Add(strValidCondition);

                    if (strFoundSeparator != "")
                        listConditions.Add(strFoundSeparator.ToUpper());

                    strCondition = strCondition.Substring(nFoundPos + strFoundSeparator.Length);
                    strFoundSeparator = "";
                    nFoundPos = getFirstOperandOrSeparator(strCondition, ref strFoundSeparator);
                }

                //The last operation
                if (strCondition != "")
                    listConditions.Add(strCondition);
            }

            return listConditions;
        }

        //If no condition, we add it(true)

        public bool isValue(string strCondition, int nFieldPos = -1)
        {
            // Null also ends up as true, since getConditions returns null for it.
            if (strCondition != "")
            {
                List<string> listConditions = getConditions(strCondition);

                if (listConditions != null && listConditions.Count > 0)
                {
                    int i;
                    //Check each working condition and replace by the result
                    for (i = 0; i < listConditions.Count; i++)
                    {
                        {
                            string strTemp = "";

                            // Blank tokens are set to "" so that GetResultFromCondition skips
                            // them.
                            if (listConditions[i].Trim() == "")
                            {
                                listConditions[i] =  "";
                                continue;   //Void conditions not checked
                            }

                            // The separator tokens keep the spaces given by getConditions, so
                            // these exact strings match them; they are left in place for the fold.
                            switch (listConditions[i])
                            {
                                case "(":
                                case ")":
                                case " AND ":
                                case " OR ":
                                    continue;
                            }
                            strTemp = "";
                            List<string> listElemTemp = new List<string>();

                            //Check each element in the condition(Field, Operator, Value) and add them in the list

                            for (int j = 0; j < listConditions[i].Length; j++)
                            {
                                bool bIsNot = false;
                                string strOperator = "";

                                // Splits the piece into left text, operator and right text; for
                                // example "Amount >= 5" gives "Amount ", ">=", " 5". The current
                                // character is compared upper-cased, but IN also needs its N in
                                // capitals.
                                switch (listConditions[i].ToUpper()[j])
                                {
                                    case '<':
                                    case '>':

                                        // A "<" or ">" followed by "=" becomes one two-character
                                        // operator, and j skips the "=".
                                        if (j + 1 < listConditions[i].Length)
                                        {
                                            if (listConditions[i].Substring(j + 1, 1) == "=")
                                            {
                                                strOperator = listConditions[i].Substring(j, 2);
                                                j++;
                                            }
                                            else
                                                strOperator = listConditions[i].Substring(j, 1);
                                        }
                                        else
                                            strOperator = listConditions[i].Substring(j, 1);

                                        listElemTemp.Add(strTemp);

                                        if (strOperator != "")
                                            listElemTemp.Add(strOperator);

                                        strTemp = "";
                                        continue;

                                    case '=':
                                        strOperator = listConditions[i].Substring(j, 1);
                                        listElemTemp.Add(strTemp);

                                        if (strOperator != "")
                                            listElemTemp.Add(strOperator);

                                        strTemp = "";
                                        continue;

                                    case 'I':

                                        // IN needs a space or "(" after it. Its list comes from
                                        // the following tokens: for "(", list, ")" the list is
                                        // kept and all three tokens are removed. Example: "X IN
                                        // ('A','B')" becomes the elements "X", "IN", "'A','B'".
                                        // Without "(", the next token itself is taken and removed.
                                        if(j + 2 < listConditions[i].Length && listConditions[i].Substring(j + 1, 1) == "N"
                                            && (listConditions[i].Substring(j + 2, 1) == " " || listConditions[i].Substring(j + 2, 1) == "(" ))
                                        {
                                            strOperator = listConditions[i].Substring(j, 2);
                                            j++;
                                            listElemTemp.Add(strTemp.Trim());

                                            if (strOperator != "")
                                                listElemTemp.Add(strOperator);

                                            if (i + 2 < listConditions.Count)
                                            {
                                                int nTemp = (listConditions[i + 1].Trim().CompareTo("(") == 0 ? 1 : 0);
                                                listElemTemp.Add(listConditions[i + 1 + nTemp].Trim());
                                                listConditions.RemoveAt(i + 1);

                                                if (nTemp != 0)
                                                {
                                                    listConditions.RemoveAt(i + 1);
                                                    listConditions.RemoveAt(i + 1);
                                                }
                                            }

                                            strTemp = "";
                                            // Reading resumes four characters after the I.
                                            j += 2;
                                            continue;
                                        }

                                        break;
                                    case 'N':

                                        // NOT stops the character scan: the text before it is kept
                                        // and the rest of the piece is dropped. A piece that is
                                        // only NOT yields no elements, so it stays in the list as
                                        // a token for GetResultFromCondition.
                                        if (j + 2 < listConditions[i].Length
                                            && listConditions[i].ToUpper().Substring(j, 3) == "NOT")
                                                bIsNot = true;

                                        break;
                                }

                                if(bIsNot)
                                    break;

                                //No comparison operation found, we add the char to the last word found
                                strTemp += listConditions[i][j];
                            }

                            if(strTemp != "")
                                listElemTemp.Add(strTemp);

                            if (listElemTemp.Count > 0)
                            {
                                bool bValue = false;

                                // With no value from getValue the name itself is compared, so "5 >
                                // 3" compares the two numbers.
                                string strChecking = getValue(listElemTemp[0].Trim(), "", nFieldPos);
							
                                if(strChecking == null)
                                    strChecking = listElemTemp[0].Trim();
                        
                                // Element counts other than 1 and 3, such as a piece with two
                                // operators, leave the result false.
                                switch (listElemTemp.Count)
                                {
                                    // A lone element is true for DEBIT or CREDIT in any letter
                                    // case; otherwise it must parse as a bool ("True"/"False"),
                                    // and anything else gives false.
                                    case 1:   //Only value fill
                                        try
                                        {
                                            if(listElemTemp[0].ToUpper().CompareTo("DEBIT") == 0 || listElemTemp[0].ToUpper().CompareTo("CREDIT") == 0)
                                            {
                                                bValue = (listElemTemp[0].ToUpper().CompareTo("DEBIT") == 0 || listElemTemp[0].ToUpper().CompareTo("CREDIT") == 0);
                                            }
                                            else
                                            {
                                                bValue = Convert.ToBoolean(listElemTemp[0]);
                                            }
                                        }
                                        catch
                                        {
                                            bValue = (listElemTemp[0].ToUpper().CompareTo("DEBIT") == 0 || listElemTemp[0].ToUpper().CompareTo("CREDIT") == 0);
                                        }
                                        break;
                                    case 3:
                                        switch (listElemTemp[1].ToUpper())
                                        {
                                            case "=":

                                                if(listElemTemp[2].IndexOf("'") != -1)
                                                {
                                                    bValue = strChecking.Replace("'", "").Trim().CompareTo(listElemTemp[2].Replace("'", "").Trim()) == 0;
                                                }
                                                else
                                                {
                                                    try { bValue = Convert.ToDouble(strChecking) == Convert.ToDouble(listElemTemp[2].Replace("'", "").Trim()); }
                                                    catch { bValue = strChecking.CompareTo(listElemTemp[2].Replace("'", "").Trim()) == 0; }
                                                }
                                                break;
                                            // The ordering operators compare only as numbers; a
                                            // side that does not parse leaves the result false.
                                            case "<":
                                                try
                                                {
                                                    bValue = Convert.ToDouble(strChecking) < Convert.ToDouble(listElemTemp[2].Replace("'", "").Trim());
                                                }
                                                catch { }
                                                    
                                                break;
                                            case ">":
                                                try
                                                {
                                                    bValue = Convert.ToDouble(strChecking) > Convert.ToDouble(listElemTemp[2].Replace("'", "").Trim());
                                                }
                                                catch { }
                                                break;
                                            case "<=":
                                                try
                                                {
                                                    bValue = Convert.ToDouble(strChecking) <= Convert.ToDouble(listElemTemp[2].Replace("'", "").Trim());
                                                }
                                                catch { }
                                                break;
                                            case ">=":
                                                try
                                                {
                                                    bValue = Convert.ToDouble(strChecking) >= Convert.ToDouble(listElemTemp[2].Replace("'", "").Trim());
                                                }
                                                catch { }
                                                break;
                                            case "IN":
                                                try
                                                {
                                                    // A substring test on the raw list text, quotes
                                                    // included, so a value "A" is also found in
                                                    // "'AB','C'"; an empty value never matches.
                                                    bValue = strChecking != "" && listElemTemp[2].IndexOf(strChecking) != -1;
                                                }
                                                catch { }
                                                break;
                                        }
                                        break;
                                }

                                // The piece is replaced by "True" or "False", which the fold reads
                                // back with Convert.ToBoolean.
                                listConditions[i] = bValue.ToString();
                            }
                        }
                    }

                    // -1 because GetResultFromCondition increments the index before reading.
                    i = -1;
                    return GetResultFromCondition(listConditions, ref i);
                }
            }

            return true;
        }
        
        /// <summary>
        /// Folds the tokens from nIndex + 1 strictly left to right, starting from false, with no
        /// precedence of AND over OR. Example: True AND False OR True gives true, and False OR True
        /// AND False gives false. Returns at a ")" with nIndex on it, or at the end of the list.
        /// </summary>
        public bool GetResultFromCondition(List<string> listConditions, ref int nIndex)
        {
            bool bCondition = false;

            nIndex = nIndex + 1 ;

            while(nIndex < listConditions.Count)
            {
                if (listConditions[nIndex] != "")
                {
                    switch (listConditions[nIndex].ToUpper().Trim())
                    {
                        case "OR":
                            if (nIndex + 1 < listConditions.Count)
                            {
                                try
                                {
                                    bool bTemp = Convert.ToBoolean(listConditions[nIndex + 1]);
                                    bCondition = bCondition || bTemp;
                                    // Consumes the operand token, so the loop's own step lands
                                    // after it.
                                    nIndex = nIndex + 1;
                                }
                                catch
                                {
                                    // The next token is not a boolean, for example "(" or "NOT".
                                    // GetOperand reads the single operand that starts on it.
                                    bCondition = bCondition | GetOperand(listConditions, ref nIndex);
                                }
                            }
                            break;
                        case "NOT":
                            if (nIndex + 1 < listConditions.Count)
                            {
                                try
                                {
                                    bool bTemp = Convert.ToBoolean(listConditions[nIndex + 1]);
                                    // NOT is ORed into the running value; for example False
                                    // followed by NOT False gives true.
                                    bCondition = bCondition || !bTemp;
                                    nIndex = nIndex + 1;
                                }
                                catch
                                {
                                    bCondition = bCondition | !GetOperand(listConditions, ref nIndex);
                                }
                            }
                            break;
                        case "AND":
                            if (nIndex + 1 < listConditions.Count)
                            {
                                try
                                {
                                    bool bTemp = Convert.ToBoolean(listConditions[nIndex + 1]);
                                    bCondition = bCondition && bTemp;
                                    nIndex = nIndex + 1;
                                }
                                catch
                                {
                                    bCondition = bCondition & GetOperand(listConditions, ref nIndex);
                                }
                            }
                            break;
                        // The group is folded by a recursive call that leaves the cursor on its
                        // ")", and the fold then goes on past it.
                        case "(":
                            bCondition = bCondition | GetResultFromCondition(listConditions, ref nIndex);
                            break;
                        case ")":
                            return bCondition;
                        default:
                            // A bare boolean is ORed in, which is how the first value seeds the
                            // running false. For any other token, the token after it is skipped as
                            // well, and a recursive call folds from two tokens later up to the
                            // next ")" or the end.
                            try
                            {
                                bool bTemp = Convert.ToBoolean(listConditions[nIndex]);
                                bCondition = bCondition || bTemp;
                            }
                            catch
                            {
                                nIndex = nIndex + 1;
                                bCondition = bCondition | GetResultFromCondition(listConditions, ref nIndex);
                            }
                            break;
                    }

                    // Every case except ")" ends here, stepping past the last token it read.
                    nIndex = nIndex + 1;
                }
                else
                    nIndex = nIndex + 1;
            }

            return bCondition;
        }

        /// <summary>
        /// Reads the single operand that follows nIndex: a parenthesized group, NOT and its
        /// operand, or a value. The cursor is left on the last token read.
        /// </summary>
        private bool GetOperand(List<string> listConditions, ref int nIndex)
        {
            // Starts at the token after nIndex and passes over blanked tokens; past the end of the
            // list the operand is false.
            nIndex = nIndex + 1;

            while (nIndex < listConditions.Count && listConditions[nIndex] == "")
                nIndex = nIndex + 1;

            if (nIndex >= listConditions.Count)
                return false;

            switch (listConditions[nIndex].ToUpper().Trim())
            {
                case "(":
                    // The group returns with nIndex on its ")", which is the last token read.
                    return GetResultFromCondition(listConditions, ref nIndex);
                case "NOT":
                    return !GetOperand(listConditions, ref nIndex);
            }

            try
            {
                return Convert.ToBoolean(listConditions[nIndex]);
            }
            catch
            {
                // A token that is not a bool is handed to GetResultFromCondition, which starts on
                // this same token and folds up to the next ")" or the end.
                nIndex = nIndex - 1;
                return GetResultFromCondition(listConditions, ref nIndex);
            }
        }
    }
} 
