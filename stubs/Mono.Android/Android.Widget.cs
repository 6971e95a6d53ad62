// Stand-in for Android.Widget (Mono.Android): layouts keep their children and rules, a button its
// text; nothing is drawn.
using System.Collections.Generic;
using Android.Content;

namespace Android.Widget
{
    public enum LayoutRules
    {
        AlignParentTop = 10,
        AlignParentRight = 11,
    }

    public class RelativeLayout : Android.Views.ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }

        public new class LayoutParams : Android.Views.ViewGroup.LayoutParams
        {
            readonly List<LayoutRules> rules = new List<LayoutRules>();

            public LayoutParams(int w, int h) : base(w, h) { }

            /// <summary>
            /// Android keeps one rule per verb; this list keeps repeats of a verb.
            /// </summary>
            public void AddRule(LayoutRules verb) => rules.Add(verb);
        }
    }

    public class TextView : Android.Views.View
    {
        public TextView(Context context) : base(context) { }

        public string Text { get; set; }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }
    }
}
