/*
 * Registers and reads the task pane tooltip delay option. InitializeOptions creates a "TaskPanes"
 * options context holding one integer item that defaults to 2 seconds, adds it to the options
 * service and saves it. GetToolTipInitialDelay later looks that item up, clamps it to 0..10
 * seconds and converts it to milliseconds. Both methods swallow every exception, so a failing
 * options service raises no error and the caller gets the default instead.
 */
using LorreNor.CorLib.Uc.Properties;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using LorreNor.Uc.Infrastructure.Interface.Services;

namespace LorreNor.CorLib.Uc.Infrastructure.Layout
{
    using Resources = LorreNor.CorLib.Uc.Properties.Resources;
    internal static class TaskPanesOptions
    {
        private const string OptionsName = "TaskPanes";

        private const string TaskToolTipInitialDelayOptionsName = "TaskPanesTaskToolTipInitialDelay";

        private const int MinTaskToolTipInitialDelayValue = 0;

        private const int MaxTaskToolTipInitialDelayValue = 10;

        private const int DefaultTaskToolTipInitialDelayValue = 2;

        public static void InitializeOptions(IUcOptionsService optionsService)
        {
            try
            {
                OptionsDataContextBase options = new OptionsDataContextBase(
                    OptionsName,
                    Resources.TaskPanesOptionsUfName,
                    Resources.TaskPanesOptionsDescription);

                options.AddDefault(
                    new IntDefaultOptionItem(
                        TaskToolTipInitialDelayOptionsName,
                        Resources.TaskPanesTaskToolTipInitialDelayOptionsUfName,
                        string.Format(Resources.TaskPanesTaskToolTipInitialDelayOptionsDescription, MinTaskToolTipInitialDelayValue, MaxTaskToolTipInitialDelayValue),
                        DefaultTaskToolTipInitialDelayValue));

                optionsService.AddDataContext(options);
                optionsService.Save(options.Name);
            }
            catch { }
        }

        public static int GetToolTipInitialDelay(IUcOptionsService optionsService)
        {
            // Starts at the default, so a null service, a missing context or item, or an exception
            // all give 2 s, that is 2000 ms.
            int delaySec = DefaultTaskToolTipInitialDelayValue;

            if(optionsService != null)
            {
                try
                {
                    OptionsDataContextBase options;

                    if(optionsService.TryGet(OptionsName, out options))
                    {
                        int value;

                        if(options.TryGetOptionValue(TaskToolTipInitialDelayOptionsName, out value))
                        {
                            // Clamps out-of-range stored values: 15 becomes 10 (10000 ms), -3
                            // becomes 0 (0 ms), and 5 stays 5 (5000 ms).
                            if( value < MinTaskToolTipInitialDelayValue )
                                delaySec = MinTaskToolTipInitialDelayValue;
                            else if( value > MaxTaskToolTipInitialDelayValue )
                                delaySec = MaxTaskToolTipInitialDelayValue;
                            else
                                delaySec = value;
                        }
                    }
                }
                catch {}
            }

            // This multiplication cannot overflow, because delaySec is at most 10.
            int delayMs = delaySec * 1000;

            return delayMs;
        }
    }
}
