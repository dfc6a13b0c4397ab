/*
 * Builds arrays of Encoding objects for callers to choose from. GetAllEncodings first gathers
 * every encoding the runtime reports through Encoding.GetEncodings, then appends a fixed list of
 * encodings looked up by name. GetCommonEncodings returns only UTF-8 and GB2312. Both methods are
 * static, keep no state and build a new array on every call. Each name lookup goes through
 * Encoding.GetEncoding(string), which throws ArgumentException when the runtime has no encoding by
 * that name, so one unsupported name makes the whole call fail instead of leaving that entry out.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ZenteTo.Encode
{
    /// <summary>
    /// Static helper with no fields; the order of entries in each returned array is exactly the
    /// order in which the Add calls run.
    /// </summary>
    public class EncodingEx
    {
        /// <summary>
        /// Get all encodings from system and some user values.
        /// </summary>
        /// <returns>The all encodings.</returns>
        public static Encoding[] GetAllEncodings()
        {
            // Results are collected in a fixed order: the runtime's own list first, then the named
            // extras below, and ToArray at the end keeps that order.
            List<Encoding> lstEncoding = new List<Encoding>();

            //Get default support code pages
            foreach(EncodingInfo ei in Encoding.GetEncodings())
            {
                // EncodingInfo only describes a code page; GetEncoding turns it into the Encoding
                // instance the array holds, so this loop creates one Encoding per reported code
                // page.
                lstEncoding.Add(ei.GetEncoding());
            }
            //Add special code pages
          
            lstEncoding.Add(Encoding.GetEncoding("ASMO-708"));
            // The names below are added without checking what the loop already collected, so a
            // code page that the runtime reports and that is also named here appears twice in the
            // result; compare CodePage values where unique entries are needed.
            lstEncoding.Add(Encoding.GetEncoding("big5"));
            lstEncoding.Add(Encoding.GetEncoding("cp1025"));
         
            lstEncoding.Add(Encoding.GetEncoding("cp866"));
            lstEncoding.Add(Encoding.GetEncoding("cp875"));
            lstEncoding.Add(Encoding.GetEncoding("csISO2022JP"));

            lstEncoding.Add(Encoding.GetEncoding("DOS-720"));
            lstEncoding.Add(Encoding.GetEncoding("DOS-862"));
            
            lstEncoding.Add(Encoding.GetEncoding("EUC-CN"));
            lstEncoding.Add(Encoding.GetEncoding("EUC-JP"));
            lstEncoding.Add(Encoding.GetEncoding("euc-kr"));
         
            // GB2312 is added here and is also the second entry that GetCommonEncodings returns.
            lstEncoding.Add(Encoding.GetEncoding("GB18030"));
            lstEncoding.Add(Encoding.GetEncoding("GB2312"));
            lstEncoding.Add(Encoding.GetEncoding("hz-gb-2312"));
            
            // Name lookup ignores case, so mixed spellings such as IBM855 and ibm857 resolve the
            // same way as they would in any other casing.
            lstEncoding.Add(Encoding.GetEncoding("IBM00858"));
            lstEncoding.Add(Encoding.GetEncoding("IBM01047"));
            lstEncoding.Add(Encoding.GetEncoding("IBM01140"));
            lstEncoding.Add(Encoding.GetEncoding("IBM01141"));
            lstEncoding.Add(Encoding.GetEncoding("IBM01142"));
            lstEncoding.Add(Encoding.GetEncoding("IBM01143"));
            lstEncoding.Add(Encoding.GetEncoding("IBM01144"));
            lstEncoding.Add(Encoding.GetEncoding("IBM01145"));
            lstEncoding.Add(Encoding.GetEncoding("IBM01146"));
            lstEncoding.Add(Encoding.GetEncoding("IBM01147"));
            lstEncoding.Add(Encoding.GetEncoding("IBM01148"));
            lstEncoding.Add(Encoding.GetEncoding("IBM01149"));
            lstEncoding.Add(Encoding.GetEncoding("IBM037"));
            lstEncoding.Add(Encoding.GetEncoding("IBM1026"));
            lstEncoding.Add(Encoding.GetEncoding("IBM273"));
            lstEncoding.Add(Encoding.GetEncoding("IBM277"));
            lstEncoding.Add(Encoding.GetEncoding("IBM278"));
            lstEncoding.Add(Encoding.GetEncoding("IBM280"));
            lstEncoding.Add(Encoding.GetEncoding("IBM284"));
            lstEncoding.Add(Encoding.GetEncoding("IBM285"));
            lstEncoding.Add(Encoding.GetEncoding("IBM290"));
            lstEncoding.Add(Encoding.GetEncoding("IBM297"));
            lstEncoding.Add(Encoding.GetEncoding("IBM420"));
            lstEncoding.Add(Encoding.GetEncoding("IBM423"));
            lstEncoding.Add(Encoding.GetEncoding("IBM424"));
            lstEncoding.Add(Encoding.GetEncoding("IBM437"));
            lstEncoding.Add(Encoding.GetEncoding("IBM500"));
            lstEncoding.Add(Encoding.GetEncoding("ibm737"));
            lstEncoding.Add(Encoding.GetEncoding("ibm775"));
            lstEncoding.Add(Encoding.GetEncoding("ibm850"));
            lstEncoding.Add(Encoding.GetEncoding("ibm852"));
            lstEncoding.Add(Encoding.GetEncoding("IBM855"));
            lstEncoding.Add(Encoding.GetEncoding("ibm857"));
            lstEncoding.Add(Encoding.GetEncoding("IBM860"));
            lstEncoding.Add(Encoding.GetEncoding("ibm861"));
            lstEncoding.Add(Encoding.GetEncoding("IBM863"));
            lstEncoding.Add(Encoding.GetEncoding("IBM864"));
            lstEncoding.Add(Encoding.GetEncoding("IBM865"));
            lstEncoding.Add(Encoding.GetEncoding("ibm869"));
            lstEncoding.Add(Encoding.GetEncoding("IBM870"));
            lstEncoding.Add(Encoding.GetEncoding("IBM871"));
            lstEncoding.Add(Encoding.GetEncoding("IBM880"));
            lstEncoding.Add(Encoding.GetEncoding("IBM905"));
            lstEncoding.Add(Encoding.GetEncoding("IBM-Thai"));

            // iso-8859-8 and iso-8859-8-i are distinct names and both are added, so the result
            // holds one entry for each.
            lstEncoding.Add(Encoding.GetEncoding("iso-2022-jp"));
            lstEncoding.Add(Encoding.GetEncoding("iso-2022-kr"));
            lstEncoding.Add(Encoding.GetEncoding("iso-8859-2"));
            lstEncoding.Add(Encoding.GetEncoding("iso-8859-3"));
            lstEncoding.Add(Encoding.GetEncoding("iso-8859-4"));
            lstEncoding.Add(Encoding.GetEncoding("iso-8859-5"));
            lstEncoding.Add(Encoding.GetEncoding("iso-8859-6"));
            lstEncoding.Add(Encoding.GetEncoding("iso-8859-7"));
            lstEncoding.Add(Encoding.GetEncoding("iso-8859-8"));
            lstEncoding.Add(Encoding.GetEncoding("iso-8859-8-i"));
            lstEncoding.Add(Encoding.GetEncoding("iso-8859-9"));
            lstEncoding.Add(Encoding.GetEncoding("iso-8859-13"));
            lstEncoding.Add(Encoding.GetEncoding("iso-8859-15"));
            
            lstEncoding.Add(Encoding.GetEncoding("Johab"));

            lstEncoding.Add(Encoding.GetEncoding("koi8-r"));
            lstEncoding.Add(Encoding.GetEncoding("koi8-u"));
            lstEncoding.Add(Encoding.GetEncoding("ks_c_5601-1987"));

            lstEncoding.Add(Encoding.GetEncoding("macintosh"));
            lstEncoding.Add(Encoding.GetEncoding("Shift-JIS"));
            // Windows-1252 is capitalised differently from its neighbours; because the lookup
            // ignores case, this does not change which encoding is found.
            lstEncoding.Add(Encoding.GetEncoding("windows-1250"));
            lstEncoding.Add(Encoding.GetEncoding("windows-1251"));
            lstEncoding.Add(Encoding.GetEncoding("Windows-1252"));
            lstEncoding.Add(Encoding.GetEncoding("windows-1253"));
            lstEncoding.Add(Encoding.GetEncoding("windows-1254"));
            lstEncoding.Add(Encoding.GetEncoding("windows-1255"));
            lstEncoding.Add(Encoding.GetEncoding("windows-1256"));
            lstEncoding.Add(Encoding.GetEncoding("windows-1257"));
            lstEncoding.Add(Encoding.GetEncoding("windows-1258"));
            lstEncoding.Add(Encoding.GetEncoding("windows-874"));

            // The x- prefixed names are resolved like every other name in this method, so a
            // runtime that lacks any one of them throws here rather than skipping it.
            lstEncoding.Add(Encoding.GetEncoding("x-Chinese-CNS"));
            lstEncoding.Add(Encoding.GetEncoding("x-Chinese-Eten"));
            lstEncoding.Add(Encoding.GetEncoding("x-cp20001"));
            lstEncoding.Add(Encoding.GetEncoding("x-cp20003"));
            lstEncoding.Add(Encoding.GetEncoding("x-cp20004"));
            lstEncoding.Add(Encoding.GetEncoding("x-cp20005"));
            lstEncoding.Add(Encoding.GetEncoding("x-cp20261"));
            lstEncoding.Add(Encoding.GetEncoding("x-cp20269"));
            lstEncoding.Add(Encoding.GetEncoding("x-cp20936"));
            lstEncoding.Add(Encoding.GetEncoding("x-cp20949"));
            lstEncoding.Add(Encoding.GetEncoding("x-cp50227"));

            lstEncoding.Add(Encoding.GetEncoding("x-EBCDIC-KoreanExtended"));
            lstEncoding.Add(Encoding.GetEncoding("x-Europa"));
            lstEncoding.Add(Encoding.GetEncoding("x-IA5"));
            lstEncoding.Add(Encoding.GetEncoding("x-IA5-German"));
            lstEncoding.Add(Encoding.GetEncoding("x-IA5-Norwegian"));
            lstEncoding.Add(Encoding.GetEncoding("x-IA5-Swedish"));
            lstEncoding.Add(Encoding.GetEncoding("x-iscii-as"));
            lstEncoding.Add(Encoding.GetEncoding("x-iscii-be"));
            lstEncoding.Add(Encoding.GetEncoding("x-iscii-de"));
            lstEncoding.Add(Encoding.GetEncoding("x-iscii-gu"));
            lstEncoding.Add(Encoding.GetEncoding("x-iscii-ka"));
            lstEncoding.Add(Encoding.GetEncoding("x-iscii-ma"));
            lstEncoding.Add(Encoding.GetEncoding("x-iscii-or"));
            lstEncoding.Add(Encoding.GetEncoding("x-iscii-pa"));
            lstEncoding.Add(Encoding.GetEncoding("x-iscii-ta"));
            lstEncoding.Add(Encoding.GetEncoding("x-iscii-te"));

            // The Mac code pages are added last, so they form the tail of the returned array.
            lstEncoding.Add(Encoding.GetEncoding("x-mac-arabic"));
            lstEncoding.Add(Encoding.GetEncoding("x-mac-ce"));
            lstEncoding.Add(Encoding.GetEncoding("x-mac-chinesesimp"));
            lstEncoding.Add(Encoding.GetEncoding("x-mac-chinesetrad")); 
            lstEncoding.Add(Encoding.GetEncoding("x-mac-croatian")); 
            lstEncoding.Add(Encoding.GetEncoding("x-mac-cyrillic")); 
            lstEncoding.Add(Encoding.GetEncoding("x-mac-hebrew")); 
            lstEncoding.Add(Encoding.GetEncoding("x-mac-greek")); 
            lstEncoding.Add(Encoding.GetEncoding("x-mac-icelandic")); 
            lstEncoding.Add(Encoding.GetEncoding("x-mac-japanese")); 
            lstEncoding.Add(Encoding.GetEncoding("x-mac-korean")); 
            lstEncoding.Add(Encoding.GetEncoding("x-mac-romanian")); 
            lstEncoding.Add(Encoding.GetEncoding("x-mac-thai")); 
            lstEncoding.Add(Encoding.GetEncoding("x-mac-turkish")); 
            lstEncoding.Add(Encoding.GetEncoding("x-mac-ukrainian")); 

            // ToArray copies the list into a new array, and every call repeats all of the lookups
            // above, so callers that need the result often should keep the array.
            return lstEncoding.ToArray();
        }

        /// <summary>
        /// Gets the common encodings.
        /// </summary>
        /// <returns>The common encodings.</returns>
        public static Encoding[] GetCommonEncodings()
        {
            // Short list built fresh on each call, with UTF-8 first and GB2312 second.
            List<Encoding> lstEncoding = new List<Encoding>();

            // Looking up utf-8 by name gives a UTF-8 encoding that emits a byte order mark
            // preamble, the same as Encoding.UTF8.
            lstEncoding.Add(Encoding.GetEncoding("utf-8"));
            // Where the runtime cannot supply GB2312, GetEncoding throws and no array is returned.
            lstEncoding.Add(Encoding.GetEncoding("GB2312"));

            return lstEncoding.ToArray();
        }
    }
}
