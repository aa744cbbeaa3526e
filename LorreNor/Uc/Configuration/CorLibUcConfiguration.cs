/*
 * Reads the LorreNor.CorLib.Uc configuration block, version 1.0.0, in the constructor. The log
 * limits and application title are stored in get-only properties there, while the rating switch
 * keeps its ConfigurationValue and reads Value each time RatingEnabled is accessed.
 */
using System.Collections.Generic;
using LanneTra.Configuration;

namespace LorreNor.Uc.Configuration
{
    internal sealed class CorLibUcConfiguration : ConfigurationDeclaration
    {
        private readonly ConfigurationValue<bool> ratingEnableConfigValue;
        public CorLibUcConfiguration(ConfigurationBuilder builder)
            : base(builder)
        {
            const string blockName = "LorreNor.CorLib.Uc";
            IConfigurationData config = builder.GetBlockConfiguration(blockName, "1.0.0");

            // When the variable yields no value, GetValueOrDefault supplies 20; the next line does
            // the same with 7 for MaxLogDays.
            MaxLogSize = config.GetVariable("MaxLogSize").ParseInt().GetValueOrDefault(20).Value;
            MaxLogDays = config.GetVariable("MaxLogDays").ParseInt().GetValueOrDefault(7).Value;
            // Without a configured title, "ЕКП" is used.
            ApplicationTitle = config.GetVariable("CSC.EKP.ApplicationTitle").GetValueOrDefault("ЕКП").Value;
            // Value is not taken here, so RatingEnabled reads it on each access; the default is
            // false.
            ratingEnableConfigValue = config.GetVariable("CSC.Rating.Enable").ParseBool().GetValueOrDefault(false);

        }

        public int MaxLogSize { get; }

        public int MaxLogDays { get; }

        /// <summary>
        /// Заголовок системы.
        /// </summary>
        public string ApplicationTitle { get; }

        /// <summary>
        /// Признак того, что подсистема рейтинга активна
        /// </summary>
        public bool RatingEnabled => ratingEnableConfigValue.Value;
    }
}
