/*
 * Builds a fixed, ordered list of localized label texts when the object is created, and exposes it
 * through the attributes property. The constructor asks the supplied CSLocalization for each text
 * by a numbered resource key, in ascending key order, and appends each result to the list. A
 * caller reads the list by position, so the order of the Add calls sets which text sits at which
 * index. The setter is protected, so outside code cannot swap the list for another one, although
 * it can still change the list's contents.
 */
using System.Collections.Generic;
using pelnovel;

namespace GarbeTia
{
    /// <summary>
    /// Report attributes dictionary list
    /// </summary>
    public class DictionaryList
    {
        /// <summary>
        /// Report attributes list
        /// </summary>
        public List<string> attributes { get; protected set; }

        /// <summary>
        /// Fills attributes once, here, and nothing else in the class rebuilds it later.
        /// csLocalization must not be null, or the first GetText call throws a
        /// NullReferenceException before any entry is added. If any lookup throws partway through,
        /// construction fails and no partly filled object is returned.
        /// </summary>
        public DictionaryList(CSLocalization csLocalization)
        {
            // Each instance gets its own new list, so changes through one object's attributes
            // never affect another's. The list is created before the first Add because the
            // property starts out null.
            this.attributes = new List<string>();
            // The keys run from 0001 up to 0141 with no gaps, so the text for key number n lands
            // at index n - 1. For example, 0001 goes to index 0 and 0141 goes to index 140.
            // Inserting or removing a key anywhere in this run shifts every later index, so any
            // code that reads entries by position would then pick up a different text. Duplicate
            // texts from different keys are all kept, because a List allows repeats.
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0001"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0002"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0003"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0004"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0005"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0006"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0007"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0008"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0009"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0010"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0011"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0012"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0013"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0014"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0015"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0016"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0017"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0018"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0019"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0020"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0021"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0022"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0023"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0024"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0025"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0026"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0027"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0028"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0029"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0030"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0031"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0032"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0033"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0034"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0035"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0036"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0037"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0038"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0039"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0040"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0041"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0042"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0043"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0044"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0045"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0046"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0047"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0048"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0049"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0050"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0051"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0052"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0053"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0054"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0055"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0056"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0057"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0058"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0059"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0060"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0061"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0062"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0063"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0064"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0065"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0066"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0067"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0068"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0069"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0070"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0071"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0072"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0073"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0074"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0075"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0076"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0077"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0078"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0079"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0080"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0081"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0082"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0083"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0084"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0085"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0086"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0087"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0088"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0089"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0090"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0091"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0092"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0093"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0094"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0095"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0096"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0097"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0098"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0099"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0100"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0101"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0102"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0103"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0104"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0105"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0106"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0107"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0108"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0109"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0110"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0111"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0112"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0113"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0114"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0115"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0116"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0117"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0118"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0119"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0120"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0121"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0122"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0123"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0124"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0125"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0126"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0127"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0128"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0129"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0130"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0131"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0132"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0133"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0134"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0135"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0136"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0137"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0138"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0139"));
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0140"));
            // This final Add brings Count to 141 once the constructor finishes normally. Any new
            // key added after it takes index 141 and leaves the existing positions unchanged.
            this.attributes.Add(csLocalization.GetText("Label.icfonakz.0141"));
        }
    }
}
