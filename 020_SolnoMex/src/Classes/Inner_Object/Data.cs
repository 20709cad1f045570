/*
 * Holds the settings of a COM-visible object tied to an Excel application: a type, fields, a
 * database wrapper, sort order, a sum flag, and a worker thread with a cancel flag.
 * IsThreadRunning and CancelOperation both read the thread reference, and each treats a null
 * thread as no worker. ResetSheet wipes the active sheet and keeps its name. It first selects that
 * sheet so that EraseContentAndFormatSheet, which reads the active window again, works on the same
 * sheet. ExcelApp must be set before ResetSheet is called.
 */
using System;
using System.Diagnostics;
using Microsoft.Office.Interop.Excel;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace SolnoMex.Classes.Inner_Object
{
    [Guid("8b75ff55-345d-4cd4-9fe6-954d2608363a")] 
    [ComVisible(true)]
    public class Data : System.Object
    {
                /// <summary>
                /// Worker thread reference; while it is null, IsThreadRunning returns false and
                /// CancelOperation only raises the flag.
                /// </summary>
                protected Thread m_Thread = null;
        protected string m_sValue ;
        protected int m_Type ;
        protected Fields m_FieldS ;
        
        protected string m_sExtraValue = null ;
        /// <summary>
        /// Cancel request flag: InitializeCancel sets it to false and CancelOperation sets it to
        /// true.
        /// </summary>
        protected bool m_pCancelProcess;

        public int Type
        {
            get
            {
                return m_Type;
            }
            set
            {
                m_Type = value;
            }
        }
        public Fields FieldS
        {
            get
            {
                return m_FieldS;
            }
            set
            {
                m_FieldS = value;
            }
        }
        private SolnoMex.Tools.DBClass_ADS m_Db = null;
        internal SolnoMex .Tools .DBClass_ADS Db
        {
            get
            {
                return m_Db;
            }
            set
            {
                m_Db = value;
            }
        }
        private SocParam m_SocParam = null;
        internal SocParam SocParam
        {
            get
            {
                return m_SocParam; 
            }
            set
            {
                m_SocParam = value ;
            }
        }
        private int m_nSortOrder = 0 ;
        public int SortOrder
        {
            get 
            {
                return m_nSortOrder;
            }
            set 
            {
                m_nSortOrder = value ;
            }
        }
        private bool m_bCalcSum = false ;
        /// <summary>
        /// Despite its prefix this is a bool property, backed by m_bCalcSum and false by default.
        /// </summary>
        public bool nCalcSum
        {
            get
            {
                return m_bCalcSum;
            }
            set 
            {
                m_bCalcSum = value ;
            }
        }
        

        public void InitializeCancel()
        {
            m_pCancelProcess = false;
        }


        /// <summary>
        /// The Excel application instance; ResetSheet checks it for null, but
        /// EraseContentAndFormatSheet reads it without a check.
        /// </summary>
        private Microsoft .Office .Interop.Excel.Application m_ExcelApp = null;
        public Microsoft .Office .Interop .Excel .Application  ExcelApp 
        {
            set 
            {
                m_ExcelApp  = value;
            }
            get
            {
                return m_ExcelApp ;
            }
        }
        /// <summary>
        /// True until the thread has ended, also while it is sleeping, waiting or blocked.
        /// </summary>
        public bool IsThreadRunning()
        {
            if (m_Thread != null)
            {
                return m_Thread.IsAlive;
            }
            return false;
        }
        /// <summary>
        /// Raises the cancel flag, then pumps Windows messages until the worker has ended so the
        /// Excel UI stays responsive while waiting. The loop has no timeout.
        /// </summary>
        public void CancelOperation()
        {
            m_pCancelProcess = true;                       

            if (m_Thread != null)
            {
                // Busy loop that ends only once the thread's IsAlive turns false.
                while (m_Thread.IsAlive)
                {
                    System.Windows.Forms.Application.DoEvents();
                }
            }

        }
        public void ResetSheet() 
        {
            // Without an Excel instance there is nothing to reset, so the error is logged and the
            // sheet is left untouched.
            if (m_ExcelApp == null )
            {
                ObdalinObject64.Log.Error = ("No Excel object");
                return;
            }
            // Suppresses Excel prompts during the reset; alerts are switched back on after the
            // name is rewritten.
            m_ExcelApp.DisplayAlerts = false;

            Microsoft.Office.Interop.Excel.Window Dlwin =  m_ExcelApp .ActiveWindow ;
            	Microsoft.Office.Interop.Excel.Worksheet wsheet  = (Microsoft.Office.Interop.Excel.Worksheet)Dlwin.ActiveSheet ;
            Microsoft.Office.Interop.Excel.Workbook ABook = m_ExcelApp .ActiveWorkbook;
            	Microsoft.Office.Interop.Excel.Sheets Sheets = ABook.Sheets;
            // The current sheet name is saved here and written back after the erase.
            string nSheetNewName = wsheet.Name;
            	// Activates this sheet so the erase, which takes the active window's sheet, acts
            	// on it.
            	wsheet.Select(System.Type.Missing);
            // The erase runs whenever the workbook holds at least one sheet, including a single
            // sheet; the name is then rewritten.
            if (Sheets.Count >= 1) 
                EraseContentAndFormatSheet() ;
            
            wsheet.Name = nSheetNewName;

           
            	m_ExcelApp.DisplayAlerts = true;
            // Each runtime callable wrapper is released explicitly so .NET no longer holds these
            // Excel objects; the IsComObject test skips values that are not COM wrappers.
            if (Marshal.IsComObject(Sheets )) Marshal.ReleaseComObject(Sheets );             Sheets = null;
            if (Marshal.IsComObject(ABook )) Marshal.ReleaseComObject(ABook );             ABook = null;
            if (Marshal.IsComObject(wsheet)) Marshal.ReleaseComObject(wsheet);
            wsheet = null;
            if (Marshal.IsComObject(Dlwin)) Marshal.ReleaseComObject(Dlwin);
            Dlwin = null;

       
        }

        private void EraseContentAndFormatSheet() 
        {
            // Alerts, screen redraw and recalculation are turned off for the bulk edit and turned
            // back on at the end.
            m_ExcelApp .DisplayAlerts = false;
            m_ExcelApp .ScreenUpdating  = false;
            ExcelApp .Calculation  = XlCalculation.xlCalculationManual;
            	Microsoft.Office.Interop.Excel.Range oCellTmp  = ExcelApp .ActiveCell;
            // Records the active cell's address in A1 style, such as "$B$3".
            string dlCellPrimaryTmp = oCellTmp.get_Address(System.Type.Missing ,System.Type.Missing ,Microsoft.Office.Interop.Excel.XlReferenceStyle .xlA1 ,System.Type.Missing ,System.Type.Missing );
            	Microsoft.Office.Interop.Excel.Window oExcelWindow  = ExcelApp .ActiveWindow;
            	Microsoft.Office.Interop.Excel.Worksheet oExcelSheet  = (Microsoft.Office.Interop.Excel.Worksheet)oExcelWindow.ActiveSheet ;
            	Microsoft.Office.Interop.Excel.Range aCell = oExcelSheet.Cells;
            	aCell.Select();
            	// Reading Selection right after selecting every cell gives lRange, which covers
            	// the same whole-sheet range as aCell.
            	Microsoft.Office.Interop.Excel.Range lRange = (Microsoft.Office.Interop.Excel.Range)m_ExcelApp.Selection ;
            	//Suppression des contenus des cellules
            lRange.ClearContents();

            //Suppression des commentaires
            lRange.ClearComments();

            //Calage en hauteur.
            	Microsoft.Office.Interop.Excel.Range lCell = oExcelSheet.Columns;
            	// Setting UseStandardHeight on all columns returns every row to the sheet's
            	// standard height.
            	lCell.UseStandardHeight = true;

            // Couleur de fond des cellules du corps
            	Microsoft.Office.Interop.Excel.Interior EWInterior = lRange.Interior;
            // Gives every cell a solid fill in palette colour index 2, with an automatic pattern
            // colour.
            EWInterior.ColorIndex = 2;
            EWInterior.Pattern = Microsoft.Office.Interop.Excel.Constants.xlSolid;
            EWInterior.PatternColorIndex = Microsoft.Office.Interop.Excel.Constants .xlAutomatic;

            // Bordure des cellules du corps
            aCell.Borders.ColorIndex = 15;
            aCell.Borders.LineStyle = XlLineStyle.xlContinuous;
            aCell.Borders.Weight = XlBorderWeight.xlThin;

            // Mise en haut à gauche des vues.
            oExcelWindow.ScrollRow = 1;
            oExcelWindow.ScrollColumn = 1;
            // Leaves the whole sheet selected.
            lRange.Select();

            // Rétablissement des paramètres Excel.
            m_ExcelApp.DisplayAlerts = true;
            m_ExcelApp.ScreenUpdating = true;
            // Calculation is set to automatic whatever mode was in use before.
            ExcelApp.Calculation = XlCalculation.xlCalculationAutomatic;
            if (Marshal.IsComObject(EWInterior)) Marshal.ReleaseComObject(EWInterior);
            EWInterior = null;
            if (Marshal.IsComObject(lRange)) Marshal.ReleaseComObject(lRange);
            lRange = null;
            if (Marshal.IsComObject(aCell)) Marshal.ReleaseComObject(aCell);
            aCell = null;
            if (Marshal.IsComObject(oCellTmp )) Marshal.ReleaseComObject(oCellTmp );
            oCellTmp = null;
            if (Marshal.IsComObject(oExcelWindow)) Marshal.ReleaseComObject(oExcelWindow);
            oExcelWindow = null;
            if (Marshal.IsComObject(oExcelSheet)) Marshal.ReleaseComObject(oExcelSheet);
            oExcelSheet = null;

        }



    }
}
