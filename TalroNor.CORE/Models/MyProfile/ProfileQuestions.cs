/*
 * A profile question with an input type and a list of nested Option entries; each Option repeats
 * question, name and type and leaves data and ownerId untyped.
 */
using System.Collections.Generic;

namespace TalroNor.CORE.Models.MyProfile
{
    public class ProfileQuestions
    {
        public class Option
        {
            public string question { get; set; }
            public object data { get; set; }
            public object ownerId { get; set; }
            public string type { get; set; }
            public string name { get; set; }
        }

        public string question { get; set; }
        public string inputType { get; set; }
        public List<Option> options { get; set; }
        public object data { get; set; }
        public object ownerId { get; set; }
        public string type { get; set; }
        public string name { get; set; }
    }
}
