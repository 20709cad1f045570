// Stand-in for the vendor PDF-signing SDK used by 026's PdfSignClass, because the SDK (and a
// licence key for it) cannot be had here. Called members only. The licence check stays in force:
// ApplicationLicense accepts no key, so nothing is ever signed through this stand-in.
using System;

public enum CertifyMethod
{
    None = 0,
    NoChangesAllowed = 1,
    FormFilling = 2,
    FormFillingAndAnnotations = 3
}

public enum HashAlgorithm
{
    Sha1 = 0,
    Sha256 = 1
}

public class PDFSign
{
    static bool Licensed;

    public static bool SignAllPages;
    public static string DateFormat;
    public static string SigningReason;
    public static string SigningLocation;
    public static CertifyMethod CertifyDocument;
    public static HashAlgorithm SignatureHashAlgorithm;

    /// <summary>The licence server of the vendor cannot be had: every key is refused.</summary>
    public static bool ApplicationLicense(string licenseKey)
    {
        Licensed = false;
        return Licensed;
    }

    public static void ResetPDFSignatureStructure()
    {
        SignAllPages = false;
        DateFormat = null;
        SigningReason = null;
        SigningLocation = null;
        CertifyDocument = CertifyMethod.None;
        SignatureHashAlgorithm = HashAlgorithm.Sha1;
    }

    public static void SetSigningCertificate(string pfxFile, string pfxPassword)
    {
        if (!Licensed)
            throw new InvalidOperationException("PDFSign: no valid application licence");
    }

    public static void SignPDFFile(string sourceFile, string destinationFile)
    {
        if (!Licensed)
            throw new InvalidOperationException("PDFSign: no valid application licence");
    }
}
