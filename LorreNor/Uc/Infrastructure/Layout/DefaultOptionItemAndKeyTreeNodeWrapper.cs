/*
 * A WinForms tree node that shows an option item's UfName as its text and keeps that item together
 * with the key it belongs to.
 */
using System.Windows.Forms;

using LorreNor.Uc.Infrastructure.Interface.Contexts;


namespace LorreNor.Uc.Infrastructure.Layout
{
  public class DefaultOptionItemAndKeyTreeNodeWrapper : TreeNode
  {
    public string Key { get; private set; }
    public IDefaultOptionItem Item { get; private set; }

    public DefaultOptionItemAndKeyTreeNodeWrapper(string key, IDefaultOptionItem item)
      : base(item.UfName)
    {
      Key = key;
      Item = item;
    }
  }
}
