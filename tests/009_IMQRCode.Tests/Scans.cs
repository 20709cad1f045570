using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Scan-like test pages: a white sheet with a code image placed on it, optionally rotated.</summary>
internal static class Scans
{
    internal static Bitmap Page(Bitmap code, float angle = 0, int width = 900, int height = 1200)
    {
        var page = new Bitmap(width, height);
        using (Graphics g = Graphics.FromImage(page))
        {
            g.Clear(Color.White);
            if (code != null)
            {
                g.InterpolationMode = InterpolationMode.NearestNeighbor;
                g.TranslateTransform(200 + code.Width / 2f, 250 + code.Height / 2f);
                g.RotateTransform(angle);
                g.DrawImage(code, -code.Width / 2f, -code.Height / 2f, code.Width, code.Height);
            }
        }
        return page;
    }

    internal static string Decode(string file)
    {
        using (var image = new Bitmap(file))
        {
            var reader = new ZXing.BarcodeReader();
            reader.Options.TryHarder = true;
            return reader.Decode(image)?.Text;
        }
    }
}

/// <summary>Acts as the user in front of the print dialog: presses its OK button once it is open.</summary>
internal static class PrintDialogUser
{
    internal static void PressOkWhenShown()
    {
        var timer = new Timer { Interval = 200 };
        timer.Tick += (s, e) =>
        {
            var forms = new List<Form>();
            foreach (Form f in Application.OpenForms)
                forms.Add(f);
            foreach (Form f in forms)
            {
                if (f.Modal && f.AcceptButton != null)
                {
                    timer.Stop();
                    timer.Dispose();
                    f.AcceptButton.PerformClick();
                    return;
                }
            }
        };
        timer.Start();
    }

    /// <summary>
    /// A PDF the CUPS-PDF printer wrote to this user's ~/PDF after 'since' (and that 'accept' takes, where
    /// another test may print at the same time).
    /// </summary>
    internal static string WaitForPrintedPdf(DateTime since, Func<string, bool> accept = null, int seconds = 60)
    {
        string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");
        for (int i = 0; i < seconds * 4; i++)
        {
            if (Directory.Exists(dir))
            {
                foreach (string f in Directory.GetFiles(dir, "*.pdf"))
                {
                    var info = new FileInfo(f);
                    if (info.LastWriteTimeUtc >= since && info.Length > 0 && DateTime.UtcNow - info.LastWriteTimeUtc > TimeSpan.FromSeconds(1)
                        && (accept == null || accept(f)))
                        return f;
                }
            }
            System.Threading.Thread.Sleep(250);
        }
        return null;
    }
}
