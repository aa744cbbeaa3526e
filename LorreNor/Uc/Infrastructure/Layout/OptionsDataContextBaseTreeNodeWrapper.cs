/*
 * Builds a WinForms tree node for an options data context, with one child per entry from
 * GetAllDefaults. Entries whose editor settings are not visible are skipped, and entries that
 * cannot be edited are drawn in dark gray.
 */
using System.Drawing;
using System.Windows.Forms;

using LorreNor.Uc.Infrastructure.Interface.Contexts;

namespace LorreNor.Uc.Infrastructure.Layout
{
  public class OptionsDataContextBaseTreeNodeWrapper : TreeNode
  {
    public OptionsDataContextBase Item { get; private set; }


    public OptionsDataContextBaseTreeNodeWrapper(OptionsDataContextBase item)
      : base(item.UfName)
    {
      Item = item;

      foreach (var i in item.GetAllDefaults())
      {
        if (i.Value.EditorSettings.Visible == false)
          continue;

        var node = new DefaultOptionItemAndKeyTreeNodeWrapper(i.Key, i.Value);

        if (i.Value.EditorSettings.CanEdit == false)
          node.ForeColor = Color.DarkGray;

        this.Nodes.Add(node);
      }
    }
  }


}
