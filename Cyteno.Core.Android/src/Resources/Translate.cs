namespace Resources
{
    using System;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorTemplatePreprocessor", "2.6.0.0")]
    public class Translate : TranslateBase
    {
        public override void Execute()
        {
            WriteLiteral("age=20");

            WriteLiteral(@"

translate.msg.language.name[en]=English
translate.msg.language.name[vi]=Tiếng Việt

translate.msg.speak.language[en]=I can speak $Msg{language.name}. I am ${age} years old.
translate.msg.speak.language[vi]=Tôi có thể nói $Msg{language.name}. Tôi ${age} tuổi .");
        }
    }
}
namespace Resources
{
    using System;
    using System.IO;
    using System.Net;

    public abstract class TranslateBase
    {
        #region Fields
        private TextWriter writer;
        #endregion

        public abstract void Execute();

        #region Output Helpers
        public string GenerateString()
        {
            string retValue;
            using (var writer = new System.IO.StringWriter())
            {
                Generate(writer);
                retValue = writer.ToString();
            }
            return retValue;
        }
        
        public void Generate(TextWriter writer)
        {
            this.writer = writer;
            Execute();
            this.writer = null;
        }
        
        protected void WriteLiteral(string value)
        {
            writer.Write(value);
        }
        
        protected static void WriteLiteralTo(TextWriter writer, string value)
        {
            writer.Write(value);
        }
        
        protected void Write(object value)
        {
            WriteTo(writer, value);
        }
        
        protected static void WriteTo(TextWriter writer, object value)
        {
            if(value == null) {
                return;
            }
            var action = value as Action<TextWriter>;
            if(action != null) {
                action(writer);
            } else {
                 writer.Write(System.Net.WebUtility.HtmlEncode(value.ToString()));
            }
        }
        protected void WriteAttribute(string name, string prefix, string suffix, params System.Tuple<string, object, bool>[] values)
        {
            WriteAttributeTo(writer, name, prefix, suffix, values);
        }
        
        protected static void WriteAttributeTo(TextWriter writer, string name, string prefix, string suffix, params System.Tuple<string, object, bool>[] values)
         {
            if (values.Length == 0)
            {
                writer.Write(prefix);
                writer.Write(suffix);
                return;
            }

            var first = true;
            for (var index = 0; index < values.Length; index++)
            {
                var item = values[index];

                var literal = item.Item1;
                var value = item.Item2;
                var isLiteral = item.Item3;
                if (value == null)
                {
                    continue;
                }
                string stringValue;
                var nullableBool = value as bool?;
                if (nullableBool == true)
                {
                    stringValue = name;
                }
                else if (nullableBool == false)
                {
                    continue;
                }
                else
                {
                    stringValue = value as string;
                }

                if (!first)
                {
                    writer.Write(literal);
                }
                else
                {
                    writer.Write(prefix);
                    first = false;
                }

                if (isLiteral)
                {
                    writer.Write(stringValue ?? value);
                }
                else
                {
                    WriteTo(writer, stringValue ?? value);
                }
            }
            if (!first)
            {
                writer.Write(suffix);
            }

        }
        #endregion
    }
}
