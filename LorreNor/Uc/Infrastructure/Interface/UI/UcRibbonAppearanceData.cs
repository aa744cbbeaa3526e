/*
 * Holds one ribbon style as plain settable values with no validation, so until set, Key and the
 * images are null, colours are Color.Empty and each enum holds its zero value.
 */
using System.Drawing;
using System.Windows.Forms;

namespace LorreNor.Uc.Infrastructure.Interface.UI
{
  /// <summary>
  /// One ribbon style, identified by Key. Colours ending in 2 pair with the plain colour. Each
  /// Alpha property sets the transparency of its own layer.
  /// </summary>
  public sealed class UcRibbonAppearanceData
  {
    /// <summary>
    /// Nothing here checks that keys are unique across styles.
    /// </summary>
    public string Key { get; set; }
    /// <summary>
    /// Accepts any short value, negatives included, since no range is checked.
    /// </summary>
    public short AlphaLevel { get; set; }
    public Color BackColor { get; set; }
    public Color BackColor2 { get; set; }
    public UcRibbonAppearanceAlpha BackColorAlpha { get; set; }
    public Color BackColorDisabled { get; set; }
    public Color BackColorDisabled2 { get; set; }
    public UcRibbonAppearanceGradientAlignment BackGradientAlignment { get; set; }
    public UcRibbonAppearanceGradientStyle BackGradientStyle { get; set; }
    public UcRibbonAppearanceAlpha BorderAlpha { get; set; }
    public Color BorderColor { get; set; }
    public Color BorderColor2 { get; set; }
    public Color BorderColor3DBase { get; set; }
    public Cursor Cursor { get; set; }
    public Color ForeColor { get; set; }
    public Color ForeColorDisabled { get; set; }
    public UcRibbonAppearanceAlpha ForegroundAlpha { get; set; }
    /// <summary>
    /// Typed as object, unlike ImageBackground, so any value can be stored and readers must check
    /// its type before use.
    /// </summary>
    public object Image { get; set; }
    public UcRibbonAppearanceAlpha ImageAlpha { get; set; }
    public Image ImageBackground { get; set; }
    public UcRibbonAppearanceAlpha ImageBackgroundAlpha { get; set; }
    public Image ImageBackgroundDisabled { get; set; }
  }
}
