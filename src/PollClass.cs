/*
 * Holds the data shapes that both poll pages fill from the XML feed: PollMain carries a poll's id,
 * question and ordered answer list, and PollResponses carries one answer. The outer class has no
 * state of its own and only hosts the two nested types.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace DaltaVel
{
    class PollClass
    {
        public PollClass()
        {
            
        }

        /// <summary>
        /// A single answer from the feed. Every value is kept as the raw string read from the XML
        /// and is null when its element is missing.
        /// </summary>
        public class PollResponses
        {
            private string reponse_id;

            public string Reponse_id
            {
                get { return reponse_id; }
                set { reponse_id = value; }
            }

            private string reponse_txt;

            public string Reponse_txt
            {
                get { return reponse_txt; }
                set { reponse_txt = value; }
                
            }
            private string reponse_type;

            public string Reponse_type
            {
                get { return reponse_type; }
                set { reponse_type = value; }
            }

            /// <summary>
            /// Percentage text that the results page parses with the invariant culture, so it must
            /// use a dot as decimal separator.
            /// </summary>
            private string reponse_resultat;

            public string Reponse_resultat
            {
                get { return reponse_resultat; }
                set { reponse_resultat = value; }
            }
        }

        public class PollMain
        {
            private string id;
            
            public string Id
            {
                get { return id; }
                set { id = value; }

            }
            private string question;

            public string Question
            {
                get { return question; }
                set { question = value; }

            }
           
            /// <summary>
            /// Answers in document order. The pages read positions 0 to 3 directly, so fewer than
            /// four entries make them throw.
            /// </summary>
            private List<PollResponses> pollResponses;

            public List<PollResponses> Poll_Responses
            {
                get { return pollResponses; }
                set { pollResponses = value; }

            }

        }
    }
}
