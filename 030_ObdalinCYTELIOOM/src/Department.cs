/*
 * Defines the Department category as a FolderCategory whose IType is set to "D" by both
 * constructors.
 */
namespace Obdalin.CYTELIO.OM
{
  using System;
  using System.ComponentModel.DataAnnotations;
  using System.ComponentModel.DataAnnotations.Schema;

  public class Department: FolderCategory
  {
    public const string CategoryType = "D";
    public Department()
    {
      IType = CategoryType;
    }
    /// <summary>
    /// Calls BeginBinding before it assigns IType. A call to new Department() with no arguments
    /// binds to the public parameterless constructor, not to this one.
    /// </summary>
    internal Department(ResultState state = ResultState.None)
    {
      BeginBinding(state);
      IType = CategoryType;
    }
    /// <summary>
    /// Hides the base CloneObject with new instead of overriding it, so a call through a
    /// FolderCategory reference runs the base version. IType is copied from the source, not reset.
    /// </summary>
    public new Department CloneObject()
    {
      return new Department
      {
        Id = Id
        ,
        Version = Version
        ,
        Modified = Modified
        ,
        ModifiedBy = ModifiedBy
        ,
        Created = Created
        ,
        CreatedBy = CreatedBy
        ,
        Folder_Id = Folder_Id
        ,
        IType = IType
        ,
        Code = Code
        ,
        Name = Name
        ,
        IsHidden = IsHidden
        ,
        MemoType = MemoType
        ,
        Memo = Memo
        ,
        Order = Order
        ,
        BackColor = BackColor
        ,
        ForeColor = ForeColor
        ,
        SubType = SubType
      };
    }
  }
}
