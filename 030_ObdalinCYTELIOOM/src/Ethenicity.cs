/*
 * Defines the Ethenicity category as a FolderCategory whose IType is set to "E" by both
 * constructors.
 */
namespace Obdalin.CYTELIO.OM
{
  using System;
  using System.ComponentModel.DataAnnotations;
  using System.ComponentModel.DataAnnotations.Schema;

  public class Ethenicity: FolderCategory
  {
    public const string CategoryType = "E";
		
    public Ethenicity()
    {
      IType = CategoryType;
    }
    
    /// <summary>
    /// Runs BeginBinding before it assigns IType. A call to new Ethenicity() with no arguments
    /// binds to the public constructor, not to this one.
    /// </summary>
    internal Ethenicity(ResultState state = ResultState.None)
    {
      BeginBinding(state);
      IType = CategoryType;
    }
    
    #region Clone and static structures
    /// <summary>
    /// Hides the base CloneObject with new, so a call through a FolderCategory reference uses the
    /// base version. IType is copied as it is on the source.
    /// </summary>
    public new Ethenicity CloneObject()
    {
      return new Ethenicity()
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
