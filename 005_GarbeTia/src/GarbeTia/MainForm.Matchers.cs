/*
 * Holds the predicates that the report code passes to List<string>.FindIndex as method groups.
 * Callers set the public string fields before a search. The sealed subclasses add no members,
 * except RevisionRecord, which adds a third and a fourth value. Comparison is ordinal string
 * equality, so case matters and a null field matches only a null entry.
 */
using System;

namespace GarbeTia
{
    public partial class MainForm
    {
        // The small matchers the report builders hand to List<string>.FindIndex: each keeps the
        // value(s) to look for and compares a list entry with them.

        private class ValueMatcher
        {
            public string Value;

            internal bool Matches(string text)
            {
                return text == Value;
            }

            // Used on a second list, with the same value.
            internal bool MatchesAlternate(string text)
            {
                return text == Value;
            }
        }

        private class PairMatcherBase
        {
            public string Value;
            /// <summary>
            /// This is set separately from Value, and only MatchesAlternate reads it.
            /// </summary>
            public string AlternateValue;

            internal bool Matches(string text)
            {
                return text == Value;
            }

            internal bool MatchesAlternate(string text)
            {
                return text == AlternateValue;
            }
        }

        /// <summary>
        /// Each of these adds nothing to ValueMatcher and differs from the others only by its type
        /// name.
        /// </summary>
        private sealed class MarkFilter : ValueMatcher { }
        private sealed class ReportState : ValueMatcher { }
        private sealed class PartSelector : ValueMatcher { }
        private sealed class PartRemovalFilter : ValueMatcher { }
        private sealed class MarkMatcher : ValueMatcher { }
        private sealed class TextFilter8 : ValueMatcher { }
        private sealed class TextFilter10 : ValueMatcher { }
        private sealed class TextFilter11 : ValueMatcher { }
        private sealed class ReferenceRecord : ValueMatcher { }
        private sealed class ComponentRecord : ValueMatcher { }

        private sealed class TextFilter9 : PairMatcherBase { }
        private sealed class NameMatcher : PairMatcherBase { }
        private sealed class PairMatcher : PairMatcherBase { }
        private sealed class PartRecord : PairMatcherBase { }
        private sealed class AssemblyRecord : PairMatcherBase { }
        private sealed class SubItemRecord : PairMatcherBase { }
        private sealed class ChildRecord : PairMatcherBase { }

        private sealed class RevisionRecord : PairMatcherBase
        {
            public string ThirdValue;
            public string FourthValue;

            /// <summary>
            /// Reads AlternateValue, just as the inherited MatchesAlternate does.
            /// </summary>
            internal bool MatchesAlternateTwo(string text)
            {
                return text == AlternateValue;
            }

            internal bool MatchesThird(string text)
            {
                return text == ThirdValue;
            }

            internal bool MatchesFourth(string text)
            {
                return text == FourthValue;
            }

            /// <summary>
            /// Reads FourthValue, just as MatchesFourth does.
            /// </summary>
            internal bool MatchesFourthAlternate(string text)
            {
                return text == FourthValue;
            }
        }
    }
}
