/*
 * Plain data holders for one account's balance movements: BalanceChange carries the debit and
 * credit change within a period, and TotalBalanceChange carries the initial, total debit, total
 * credit and final amounts within a year. The filled constructors set only the account type, the
 * account id and the period or year id, so every amount starts at zero.
 */
using System;

namespace Obdalin.CYTELIO.DAL
{
  public class BalanceChange
  {
    public BalanceChange()
    {      
    }

    public BalanceChange(BalanceAccountType accountType, Guid accountId, Guid periodId)
    {
      AccountType = accountType;
      AccountId = accountId;
      PeriodId = periodId;
    }

    public BalanceAccountType AccountType { get; set; }

    public Guid PeriodId { get; set; }

    public Guid AccountId { get; set; }

    public decimal CreditChange { get; set; }

    public decimal DebitChange { get; set; }
  }

  public class TotalBalanceChange
  {
    public TotalBalanceChange()
    {
    }

    public TotalBalanceChange(BalanceAccountType accountType, Guid accountId, Guid yearId)
    {
      AccountType = accountType;
      AccountId = accountId;
      YearId = yearId;
    }

    public BalanceAccountType AccountType { get; set; }

    public Guid YearId { get; set; }

    public Guid AccountId { get; set; }
    public decimal InitialChange { get; set; }
    public decimal TotalDebitChange { get; set; }
    public decimal TotalCreditChange { get; set; }

    /// <summary>
    /// Set by callers only; nothing in this class derives it from the initial and total amounts.
    /// </summary>
    public decimal FinalChange { get; set; }

  }
}
