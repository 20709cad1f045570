/*
 * Popup offering two lookups against Parameters.Wb.Param. One converts a VAT code to an internal
 * code and shows its rate and accounts; the other converts a date to a period code. The
 * constructor resets the customer/supplier choice to the first option and the date to now. Each
 * button writes its result both to Parameters and to a text block. Any exception from a lookup is
 * swallowed, so the text block keeps its previous content.
 */
using System;
using System.Windows;
using WbLinkInterfaceNet8.Helpers;
using Obdalin.Intrastat.Interface;
using WbLinkInterfaceNet8.Model;
using FensaRia;

namespace WbLinkInterfaceNet8.View.Popup;

public partial class GuideWindow : IWBTranslate
{
    internal ParamPropertie Parameters { get; set; }
    internal GuideWindow(ParamPropertie param)
    {
        InitializeComponent();
        Parameters = param;
        DataContext = Parameters;
        // Reset every time the window opens, so an earlier choice and date are not carried over.
        Parameters.SelectedIndexCliFou = 0;
        Parameters.Date = DateTime.Now;
        ResourceHelpers.SetLanguageText(GuideGrid, Parameters.CultureInfoUsed);
    }

    private void BtnSearchTva_Click(object sender, RoutedEventArgs e)
    {
        // A blank code does nothing and leaves the last result shown.
        if (!string.IsNullOrWhiteSpace(Parameters.TvaCode))
        {
            try
            {
                // Index 0 is sent to VATInternalCode as "1"; any other index is sent as "2".
                var se = Parameters.SelectedIndexCliFou == 0 ? "1" : "2";
                var sTva = Parameters.Wb.Param.VATInternalCode(Parameters.TvaCode, se);
                // An empty internal code means nothing was found, and the errTva text is shown
                // instead.
                if (!string.IsNullOrWhiteSpace(sTva))
                {
                    Parameters.ResultTvaGuide = ResourceHelpers.GetLanguageText("tTvaResult", Parameters.CultureInfoUsed);
                    Parameters.ResultTvaGuide = Parameters.ResultTvaGuide + " " + sTva;
                    // The final text reads: the tTvaResult text and code, the rate in parentheses,
                    // then tTvaCentral with the first account and, when present, the second after
                    // a slash.
                    Parameters.ResultTvaGuide = Parameters.ResultTvaGuide + "  ( " + ResourceHelpers.GetLanguageText("tRateTva", Parameters.CultureInfoUsed) + ": " + Parameters.Wb.Param.VatRate(sTva) + " %) ";
                    Parameters.ResultTvaGuide = Parameters.ResultTvaGuide + "( " + ResourceHelpers.GetLanguageText("tTvaCentral", Parameters.CultureInfoUsed) + ": " + Parameters.Wb.Param.VatAcc1(sTva);
                    if (!string.IsNullOrEmpty(Parameters.Wb.Param.VatAcc2(sTva)))
                    {
                        Parameters.ResultTvaGuide = Parameters.ResultTvaGuide + "/" + Parameters.Wb.Param.VatAcc2(sTva) + ")";
                    }
                    else
                    {
                        Parameters.ResultTvaGuide += ")";
                    }

                    ResulTvaTxt.Text = Parameters.ResultTvaGuide;
                }
                else
                {
                    Parameters.ResultTvaGuide = ResourceHelpers.GetLanguageText("errTva", Parameters.CultureInfoUsed);
                    ResulTvaTxt.Text = Parameters.ResultTvaGuide;
                }
            }
            catch
            {
                // ignored
            }
        }
    }

    private void BtnSearchDate_Click(object sender, RoutedEventArgs e)
    {
        // Round-trips Date through its string form; if parsing fails, the lookup is skipped.
        if (DateTime.TryParse(Parameters.Date.ToString(), out var date))
        {
            try
            {
                var sDate = Parameters.Wb.Param.PeriodInternalCode(date);
                // "-1" is the not-found result from PeriodInternalCode and shows the errDate text.
                if (sDate == "-1")
                {
                    Parameters.ResultDateGuide = ResourceHelpers.GetLanguageText("errDate", Parameters.CultureInfoUsed);
                    ResulDateTxt.Text = Parameters.ResultDateGuide;
                    return;
                }

                // No separator is added between the tPeriod text and the code.
                Parameters.ResultDateGuide = ResourceHelpers.GetLanguageText("tPeriod", Parameters.CultureInfoUsed) + sDate;
                ResulDateTxt.Text = Parameters.ResultDateGuide;
            }
            catch
            {
                // ignored
            }
        }
    }

    public string GetText(string key)
    {
        return ResourceHelpers.GetLanguageText(key, Parameters.CultureInfoUsed);
    }

    public void UpdateLanguage()
    {
        // SET TEXT INTO THE CURRENT LANGUAGE
        ResourceHelpers.SetLanguageText(GuideGrid, Parameters.CultureInfoUsed);
    }
}
