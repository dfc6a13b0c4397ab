/*
 * Groups the tool's top-level settings: version, language and run mode, nested command and system
 * settings, and a model list that starts empty, not null.
 */
using System.Collections.Generic;

namespace ZenteTo.ParamConfig
{
    public class UtilityConfig
    {
        public string UtilityVersion = "";
        public int DefaultLanguage = 0;
        public int RunMode = 0;

        public CommandConfig CommandParam = new CommandConfig();

        public SystemConfig SystemParam = new SystemConfig();

        public List<ModelConfig> ModelList = new List<ModelConfig>();
    }
}
