/*
 * Exposes values kept between sessions as static properties over DataStore, each bound to a key of
 * the same name. Getters check ContainsKey first and return a default when the key was never
 * written: true for the flags, 1 for LevelNumber and 0 for Score. IsPaid skips that check. Setters
 * write straight through.
 */
using Stores;

namespace CORE.Examples
{
    public class PlayerData
    {
        /*
         *
         * В это файле мы будем сохранять или получать данные, которые нужно сохранять между
         * сессиями
         *
         */

        public static bool FirstRun
        {
            get
            {
                // FirstRun reads true on every launch until some code stores false here.
                if (!DataStore.Instance.ContainsKey("FirstRun"))
                    return true;
                else
                    return DataStore.Instance.GetBool("FirstRun");
            }
            set
            {
                DataStore.Instance.SetBool("FirstRun", value);
            }
        }

        public static bool NeedRateUs
        {
            get
            {
                // NeedRateUs and NeedTutorial default to true, so the rate prompt and the tutorial
                // count as pending until something clears them.
                if (!DataStore.Instance.ContainsKey("NeedRateUs"))
                    return true;
                else
                    return DataStore.Instance.GetBool("NeedRateUs");
            }
            set
            {
                DataStore.Instance.SetBool("NeedRateUs", value);
            }
        }

        public static bool NeedTutorial
        {
            get
            {
                if (!DataStore.Instance.ContainsKey("NeedTutorial"))
                    return true;
                else
                    return DataStore.Instance.GetBool("NeedTutorial");
            }
            set
            {
                DataStore.Instance.SetBool("NeedTutorial", value);
            }
        }

        public static bool IsPaid
        {
            get
            {
                // Without a ContainsKey check, an unset IsPaid yields whatever GetBool returns for
                // a missing key.
                return DataStore.Instance.GetBool("IsPaid");
            }
            set
            {
                DataStore.Instance.SetBool("IsPaid", value);
            }
        }

        public static bool IsMusicOn
        {
            get
            {
                // Music and vibration default to on for a new save.
                if (!DataStore.Instance.ContainsKey("IsMusicOn"))
                    return true;
                else
                    return DataStore.Instance.GetBool("IsMusicOn");
            }
            set
            {
                DataStore.Instance.SetBool("IsMusicOn", value);
            }
        }

        public static bool IsVibrationOn
        {
            get
            {
                if (!DataStore.Instance.ContainsKey("IsVibrationOn"))
                    return true;
                else
                    return DataStore.Instance.GetBool("IsVibrationOn");
            }
            set
            {
                DataStore.Instance.SetBool("IsVibrationOn", value);
            }
        }
        
        public static int LevelNumber
        {
            get
            {
                // Levels count from 1, so a fresh save starts at level 1, not 0.
                if (!DataStore.Instance.ContainsKey("LevelNumber"))
                    return 1;
                else
                    return DataStore.Instance.GetInt("LevelNumber");
            }
            set
            {
                // No bounds are checked; any int, including 0 or a negative value, is stored as
                // given.
                DataStore.Instance.SetInt("LevelNumber", value);
            }
        }

        public static int Score
        {
            get
            {
                // Score reads 0 until first written, and the setter enforces no lower bound.
                if (!DataStore.Instance.ContainsKey("Score"))
                    return 0;
                else
                    return DataStore.Instance.GetInt("Score");
            }
            set
            {
                DataStore.Instance.SetInt("Score", value);
            }
        }
    }
}
