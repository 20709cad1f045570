/*
 * Defines the HealhthStatus category as a FolderCategory whose IType is set to "5" by both
 * constructors.
 */
namespace Obdalin.CYTELIO.OM
{
  using System;
  using System.ComponentModel.DataAnnotations;
  using System.ComponentModel.DataAnnotations.Schema;

  public class HealhthStatus: FolderCategory
  {
    public const string CategoryType = "5";
		
    public HealhthStatus()
    {
      IType = CategoryType;
    }
    
    /// <summary>
    /// Calls BeginBinding first and then sets IType. A call to new HealhthStatus() with no
    /// arguments resolves to the public constructor, not to this one.
    /// </summary>
    internal HealhthStatus(ResultState state = ResultState.None)
    {
      BeginBinding(state);
      IType = CategoryType;
    }
    
    #region Clone and static structures
    /// <summary>
    /// Hides the base CloneObject with new, so a call through a FolderCategory reference runs the
    /// base version. IType is copied from the source rather than reset.
    /// </summary>
    public new HealhthStatus CloneObject()
    {
      return new HealhthStatus()
      {
        Id = Id,
        Version = Version,
        Modified = Modified,
        ModifiedBy = ModifiedBy,
        Created = Created,
        CreatedBy = CreatedBy,
        Folder_Id = Folder_Id,
        IType = IType,
        Code = Code,
        Name = Name,
        IsHidden = IsHidden,
        MemoType = MemoType,
        Memo = Memo,
        Order = Order,
        BackColor = BackColor,
        ForeColor = ForeColor,
        SubType = SubType
      };
    }
    #endregion
  }
}
