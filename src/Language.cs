using System.Globalization;
using System.Threading;
using System.Web;

namespace Utilities
{
    /// <summary>
    /// The culture of the browser's language, in which the pages show their texts.
    /// </summary>
    public class Language
    {
        /// <summary>
        /// The thread's culture becomes the specific culture of the browser's first language,
        /// en-US where there is none or it is unknown.
        /// </summary>
        public static void SetCultureInfo()
        {
            CultureInfo culture = new CultureInfo("en-US");
            string[] languages = HttpContext.Current.Request.UserLanguages;
            if(languages != null && languages.Length > 0)
            {
                try
                {
                    culture = CultureInfo.CreateSpecificCulture(languages[0].Split(';')[0].Trim());
                }
                catch(CultureNotFoundException)
                {
                }
            }
            Thread.CurrentThread.CurrentCulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;
        }

        public static CultureInfo GetCultureInfo()
        {
            return Thread.CurrentThread.CurrentUICulture;
        }
    }
}
