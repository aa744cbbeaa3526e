/*
 * Display flags for a preview control, all false by default. Clone gives a separate copy because
 * every member is a plain bool.
 */
namespace LorreNor.CorLib.Uc
{
    public sealed class PreviewContentControlSettings
    {
        public bool HideMenu { get; set; } = false;

        public bool HideCaption { get; set; } = false;

        public bool HideProgress { get; set; } = false;

        public PreviewContentControlSettings Clone()
        {
            return (PreviewContentControlSettings)MemberwiseClone();
        }
    }
}
