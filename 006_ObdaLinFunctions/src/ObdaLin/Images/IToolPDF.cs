using System;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ObdaLin.Images
{
    /// <summary>
    /// The PDF toolkit contract is COM-visible under a fixed GUID, and its methods are all
    /// PreserveSig. Callers get the bool, int or string result directly, with no HRESULT, and every
    /// slot follows declaration order.
    /// </summary>
    [ComVisibleAttribute(true), GuidAttribute("dcfbb581-c84b-4747-9ad9-8e48e8c3a723")]
    public interface IToolPDF
    {
        //==========================================================================================
        /// <summary>
        /// Ecrit un texte en filigrane au dessus du texte du PDF
        /// </summary> 
        /// <param name="sourceFile">Le fichier PDF source sur lequel écrire le watermark</param>
        /// <param name="destFile">Le fichier destination de l'écriture</param>
        /// <param name="textToWrite">Le texte à écrire</param> 
        /// <returns>True si aucun erreur sinon False</returns>
        //==========================================================================================  
        [MethodImpl(MethodImplOptions.PreserveSig)]
        bool WriteWaterMark(string sourceFile, string destFile, string textToWrite);

        //==========================================================================================
        /// <summary>
        /// Vide la liste de fichier du composant à fusionner
        /// </summary>
        /// <returns> Void </returns>
        //==========================================================================================  
        [MethodImpl(MethodImplOptions.PreserveSig)]
        void ClearFileList();

        //==========================================================================================
        /// <summary>
        /// Ajoute un fichier PDF dans la liste de fichier PDF a fusionner
        /// </summary>
        /// <param name="fileToAdd">Le fichier PDF à ajouter dans la liste</param>
        /// <returns> le nombre de fichiers dans la liste</returns>
        //========================================================================================== 
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int AddToFileList(string fileToAdd);

        //==========================================================================================
        /// <summary>
        /// Fusionne les fichiers de la liste dans un seul fichier PDF
        /// </summary>
        /// <param name="fileDest">Le fichier destination</param>
        /// <returns> le nombre de fichiers fusionnés; 0 si aucun fichier fusionné</returns>
        //==========================================================================================  
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int MergeFileList(string fileDest);

        //==========================================================================================
        /// <returns>True si OK</returns>
        //========================================================================================== 
        [MethodImpl(MethodImplOptions.PreserveSig)]
        bool AddPopupAnnotation(string title, string content, int left, int top, int right, int bottom, bool visible, int red, int green, int blue);

        //==========================================================================================
        /// <summary>
        /// Open une fichier PDF 
        /// </summary>
        /// <param name="file">nom du fichier a ouvrir</param>
        /// <param name="pwd">Mot de passe du fichier</param>
        /// <returns> True si le fichier est correctement ouvert; False Sinon </returns>
        //==========================================================================================  
        [MethodImpl(MethodImplOptions.PreserveSig)]
        bool Open(string file, string pwd);

        //==========================================================================================
        /// <summary>
        /// Saves une fichier PDF
        /// </summary>
        /// <param name="file">nom du fichier a sauvegarder</param>
        /// <returns> True If le fichier est correctement sauvegardé; False Sinon </returns>
        //==========================================================================================  
        [MethodImpl(MethodImplOptions.PreserveSig)]
        bool Save(string file);

        //==========================================================================================
        /// <summary>
        /// embed une fichier PDF
        /// </summary>
        /// <param name="title">titre du fichier a embedé</param>
        /// <param name="fileName">nom du fichier a embedé</param>
        /// <returns> True If le fichier est correctement embedé; False Sinon </returns>
        //==========================================================================================  
        [MethodImpl(MethodImplOptions.PreserveSig)]
        bool EmbedFile(string title, string fileName);

        //==========================================================================================
        /// <summary>
        /// SupprimeEmbed une fichier PDF
        /// </summary>
        //==========================================================================================  
        [MethodImpl(MethodImplOptions.PreserveSig)]
        bool RemoveEmbeddedFile();

        /// <summary>
        /// Each flag is passed as a separate bool in a fixed order. Swapping two parameters would
        /// still compile for COM callers but would silently change which permission they set.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        bool SetPermission(bool CanPrint, bool CanCopy, bool CanChange, bool CanAddNotes, bool CanFillFields, bool CanCopyAccess, bool CanAssemble, bool CanPrintFull);

        /// <summary>
        /// This takes the same parameters as PageRenderToByte but returns a string, so COM clients
        /// that cannot take a byte array have another way to get the result.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        string PageRenderToString(int pageIndex, int dpi, bool bForceRendIfNotVectorial);

        /// <summary>
        /// The certificate file path, its password, and the reason, location and name text are all
        /// passed as plain strings.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        bool Sign(string pfxFilePath, string pfxPwd, string reason, string location, string name);

        //==========================================================================================
        /// <summary>
        /// Retire certaine(s) page(s) du PDF
        /// </summary>
        /// <param name="sourceFile">Le ficher PDF</param>
        /// <param name="PWD">Le mot de passe PDF si le PDF est protégé</param>
        /// <param name="startPage">L'index (A PARTIR DE 1) de la première page à retirer</param>
        /// <param name="pageCount">Le nombre de page(s) après l'index startPage à retirer</param>
        /// <returns>True si aucune erreur sinon False</returns>
        //==========================================================================================  
        [MethodImpl(MethodImplOptions.PreserveSig)]
        bool PageDelete(string sourceFile, string PWD, int startPage, int pageCount);

        //==========================================================================================
        /// <summary>
        /// Concatène les 2 documents PDF et les envoie vers le premier document
        /// </summary>
        /// <param name="FirstFileName">Le premier Fichier PDF</param>
        /// <param name="SecondFileName">Le Deuxième fichier PDF</param>
        /// <returns>True si aucune erreur sinon False</returns>
        //==========================================================================================  
        [MethodImpl(MethodImplOptions.PreserveSig)]
        bool Merge(string FirstFileName, string SecondFileName);

        //==========================================================================================
        /// <summary>
        /// Découpe physiquement chaque page du PDF en un document
        /// </summary>
        /// <param name="fileList">Liste des ficher PDF à découper</param>
        /// <param name="bDeleteOriginal">Supprime le document PDF original</param>
        /// <param name="RemovePDFSignInfo">Enlève les informations de signature PDF</param>
        /// <param name="bTryToRenderIfPDFProtected">Si un document PDF est protégé, essaye de le rendre s'il y a lieu</param>
        /// <param name="renderDPI">Le DPI d epexportation</param>
        /// <returns>True si aucune erreur sinon False</returns>
        //==========================================================================================  
        [MethodImpl(MethodImplOptions.PreserveSig)]
        bool Split(string[] fileList, bool bDeleteOriginal, bool RemovePDFSignInfo, bool bTryToRenderIfPDFProtected, int renderDPI);

        //==========================================================================================
        /// <summary>
        /// Renvoit si le document PDF est protégé  par mot de passe ou non
        /// </summary>
        /// <returns> True If le doc est protégé; False Sinon </returns>
        //==========================================================================================  
        [MethodImpl(MethodImplOptions.PreserveSig)]
        bool IsProtected();

        /// <summary>
        /// Close is declared between IsProtected and PageCountGet, and its slot position depends on
        /// that order.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        void Close();

        //==========================================================================================
        /// <summary>
        /// Renvoit le nombre de page(s) du PDF
        /// </summary>
        /// <returns>Le nombre de page du PDF</returns>
        //==========================================================================================  
        [MethodImpl(MethodImplOptions.PreserveSig)]
        long PageCountGet(string fileName);

        //==========================================================================================
        /// <summary>
        /// Fait tourner la page en cours du PDF de certains degré
        /// </summary> 
        /// <param name="fileName">Le ficher PDF sur lequel appliqué la modification</param>
        /// <param name="destinationFileName">Le ficher PDF de destination</param>
        /// <param name="PWD">Mot de passe du fichier "fileName"</param>
        /// <param name="rotatedAngle">Les degré de rotations (90,180,270...)</param>
        /// <param name="pageIndex">L'index de la page à faire tourner</param>
        /// <returns> True Si la rotation est valide; False Sinon </returns>
        //==========================================================================================  
        [MethodImpl(MethodImplOptions.PreserveSig)]
        bool PageRotate(string fileName, string destinationFileName, string PWD, int rotatedAngle, int pageIndex);

        //==========================================================================================
        /// <summary>
        /// Selectionne la page a analyser d'un fichier PDF 
        /// </summary>
        /// <param name="pageIndex">l'index de la page du PDF a sélecté</param>
        /// <returns> True si l'update se produit correctement; False Sinon </returns>
        //==========================================================================================  
        [MethodImpl(MethodImplOptions.PreserveSig)]
        bool PageSelect(int pageIndex);

        //==========================================================================================
        /// <summary>
        /// Renvoit le nombre de textes dans la page courante
        /// </summary>
        /// <returns>Le nombre de texte</returns>
        //==========================================================================================  
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int PageTextCount();

        /// <summary>
        /// One coordinate of a text item's rectangle is returned per call, and TextPosition chooses
        /// which side. Reading a full rectangle takes four calls.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        double PageTextRect(int textIndex, TextPosition pos);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        double PageTextFontSize(int textIndex);

        /// <summary>
        /// PageTextCount, PageTextRect, PageTextFontSize, PageTextGet and PageTextCharWidth all
        /// take a text index, per their own docs on the current page selected by PageSelect.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        string PageTextGet(int textIndex);

        /// <summary>
        /// The width is requested for one character inside one text item, so two indexes are
        /// needed.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        double PageTextCharWidth(int textIndex, int characterIndex);

        //==========================================================================================
        /// <summary>
        /// Renvoit la hauteur de la page courante
        /// </summary>
        /// <returns>la hauteur de la page courante</returns>
        //==========================================================================================  
        [MethodImpl(MethodImplOptions.PreserveSig)]
        double PageHeight();

        //==========================================================================================
        /// <summary>
        /// Renvoit la largeur de la page courante
        /// </summary>
        /// <returns>la largeur de la page courante</returns>
        //==========================================================================================  
        [MethodImpl(MethodImplOptions.PreserveSig)]
        double PageWidth();

        /// <summary>
        /// The tag to read is passed as a free-form string, so the interface does not limit the
        /// tags a caller can request.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        string GetInformation(string infoTag);


        //==========================================================================================
        /// <summary>
        /// Rends une chaine de caractères a partir d'une page d'un fichier PDF
        /// </summary>
        /// <param name="pageNum">page du fichier PDF </param>
        //==========================================================================================  
        [MethodImpl(MethodImplOptions.PreserveSig)]
        string TextExtract(int pageNum);

        //==========================================================================================
        /// <returns>True si OK</returns>
        //========================================================================================== 
        [MethodImpl(MethodImplOptions.PreserveSig)]
        bool OpenFromMemory(string PDFString, string PWD);


        //==========================================================================================
        /// <summary>
        /// Rends une page d'un fichier PDF en image
        /// </summary>
        /// <param name="pageIndex">l'index de la page du PDF a sélecter</param>
        /// <param name="dpi">Le dpi d'export de l'image rendu</param>
        /// <param name="bForceRendIfNotVectorial">si à true, le rendu se fait si et seulement si aucune image vectoriel est contenu sur la page</param>
        /// <returns>L'image rendue de la page</returns>
        //==========================================================================================   
        [MethodImpl(MethodImplOptions.PreserveSig)]
        byte[] PageRenderToByte(int pageIndex, int dpi, bool bForceRendIfNotVectorial);
    }
}
