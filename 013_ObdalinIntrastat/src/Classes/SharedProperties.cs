using System;
using System.ComponentModel;
using System.Data;
using System.Reflection;
using Obdalin.Intrastat.Enumerators;

namespace Obdalin.Intrastat.Classes
{
  /// <summary>
  /// State shared by the declaration classes: the company and its database, the legislation, the
  /// periods and regime chosen, and the choice lists with the index selected in each.
  /// </summary>
  public class SharedProperties
  {
    public string CompagnyPath { get; set; }
    public string CompagnyCode { get; set; }

    /// <summary>
    /// "BE" or "LU".
    /// </summary>
    public string Legislation { get; set; } = "BE";

    /// <summary>
    /// Civil month of the declaration, MMYYYY.
    /// </summary>
    public string CivilPeriodTo { get; set; }

    /// <summary>
    /// Accounting periods: book year (two digits, or one book-year character) followed by the
    /// month, e.g. "0203" or "203".
    /// </summary>
    public string FiscalPeriodFrom { get; set; }
    public string FiscalPeriodTo { get; set; }

    public int flowCount { get; set; } = 1;
    public ComboItemEnum.RegimeEnum regimeSelected { get; set; } = ComboItemEnum.RegimeEnum.ARRIVAL;

    internal WbDatabase database;
    internal ObdalinData obdalinData;

    // Choice lists ("id" is the value written to the declaration) and the selected row of each.
    public DataTable dtCountry { get; } = EnumTable(typeof(ComboItemEnum.IntrastatCountryEnum), true);
    public DataTable dtFret { get; } = EnumTable(typeof(ComboItemEnum.FretTypeEnum), false);
    public DataTable dtDeliveryTerm { get; } = EnumTable(typeof(ComboItemEnum.DeleveryTermsEnum), true);
    public DataTable dtRegion { get; } = EnumTable(typeof(ComboItemEnum.BelgiumRegionEnum), false);
    public int fret { get; set; }
    public int dlvTerm { get; set; }
    public int region { get; set; }
    public int transactionType { get; set; }

    /// <summary>
    /// Goods codes: "id" (the 8-digit statid) and its "unit".
    /// </summary>
    public DataTable dtIntrastatCodes { get; } = new DataTable("IntrastatCodes");

    public SharedProperties()
    {
      dtIntrastatCodes.Columns.Add("id", typeof(string));
      dtIntrastatCodes.Columns.Add("unit", typeof(string));
      dtIntrastatCodes.PrimaryKey = new[] { dtIntrastatCodes.Columns["id"] };
    }

    /// <summary>
    /// Transaction natures of the legislation and period: the Luxembourg list, the 2022 list, or
    /// the one-digit list before 2022.
    /// </summary>
    public DataTable dtTransactionType
    {
      get
      {
        if (IsLegislationLux())
          return EnumTable(typeof(ComboItemEnum.TransactionLuxEnum), false);
        if (IsIntrastatAfterOrEquals2022(CivilPeriodTo))
          return EnumTable(typeof(ComboItemEnum.TransactionType2022Enum), false);
        return EnumTable(typeof(ComboItemEnum.TransactionTypeEnum), false);
      }
    }

    public bool IsLegislationLux()
    {
      return "LU".Equals(Legislation, StringComparison.InvariantCultureIgnoreCase);
    }

    /// <summary>
    /// True when the civil period (MMYYYY) falls in 2022 or later.
    /// </summary>
    public bool IsIntrastatAfterOrEquals2022(string civilPeriod)
    {
      return !string.IsNullOrEmpty(civilPeriod) && civilPeriod.Length >= 6 && int.Parse(civilPeriod.Substring(2, 4)) >= 2022;
    }

    /// <summary>
    /// Width of the TRANSACT field: two digits for Luxembourg or from 2022, one before.
    /// </summary>
    public int GetLenghtOfTransac()
    {
      return IsLegislationLux() || IsIntrastatAfterOrEquals2022(CivilPeriodTo) ? 2 : 1;
    }

    /// <summary>
    /// One row per member: "id" is the member name (byName) or its number, "description" its
    /// translation key.
    /// </summary>
    private static DataTable EnumTable(Type enumType, bool byName)
    {
      DataTable table = new DataTable(enumType.Name);
      table.Columns.Add("id", typeof(string));
      table.Columns.Add("description", typeof(string));
      table.PrimaryKey = new[] { table.Columns["id"] };
      foreach (FieldInfo fi in enumType.GetFields(BindingFlags.Public | BindingFlags.Static))
      {
        string id = byName ? fi.Name : Convert.ToInt32(fi.GetValue(null)).ToString();
        table.Rows.Add(id, fi.GetCustomAttribute<DescriptionAttribute>()?.Description);
      }
      return table;
    }
  }
}
