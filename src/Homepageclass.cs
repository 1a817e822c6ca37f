/*
 * Holds two plain data classes whose values are kept as strings. Person stores one item's text
 * fields together with a list of HomeComments. HomeComments stores one comment and can compare
 * itself with another by its date text. Neither class parses or checks its values; callers set and
 * read them through the properties.
 */
using System;
using System.Collections.Generic;

namespace DaltaVel
{
    public class Homepageclass
    {

        /// <summary>
        /// Every property simply stores and returns its backing field. The strings are kept as
        /// given, so Fulldate or Date may hold text in any format.
        /// </summary>
        public class Person
        {
            /// <summary>
            /// Stays null until Home_comments is assigned, since nothing creates the list here.
            /// </summary>
            private List<HomeComments> k;
            public List<HomeComments> Home_comments
            {
                get { return k; }
                set { k = value; }
            }
            private string fulltitle;
            private string title;
            private string appimage;
            private string header;
            private string text;
            private string date;
            private string category;
            private string id;
            private string comments;
            private string fulltext;
            private string thumbtitle;
            private string fulldate;
            public string Fulldate
            {
                get { return fulldate; }
                set { fulldate = value; }
            }
            public string Fulltitle
            {
                get { return fulltitle; }
                set { fulltitle = value; }
            }
            public string Thumbtitle
            {
                get { return thumbtitle; }
                set { thumbtitle = value; }
            }
            public string Fulltext
            {
                get { return fulltext; }
                set { fulltext = value; }
            }
            public string Comments
            {
                get { return comments; }
                set { comments = value; }
            }
            public string Id
            {
                get { return id; }
                set { id = value; }
            }

            public string Text
            {
                get { return text; }
                set { text = value; }
            }
            public string Date
            {
                get { return date; }
                set { date = value; }
            }
            public string Category
            {
                get { return category; }
                set { category = value; }
            }
            public string Title
            {
                get { return title; }
                set { title = value; }
            }
            public string AppImage
            {
                get { return appimage; }
                set { appimage = value; }
            }
            public string Header
            {
                get { return header; }
                set { header = value; }
            }
        }
        public class HomeComments
        {
            private string comment_date;
            private string comment_id;
            private string comment_name;
            private string comment_text;

            public string Comment_date
            {
                get { return comment_date; }
                set { comment_date = value; }
            }
            public string Comment_id
            {
                get { return comment_id; }
                set { comment_id = value; }
            }
            public string Comment_name
            {
                get { return comment_name; }
                set { comment_name = value; }
            }
            public string Comment_text
            {
                get { return comment_text; }
                set { comment_text = value; }
            }


            /// <summary>
            /// No interface is declared on this class, so this method runs only when called
            /// directly.
            /// </summary>
            public int CompareTo(object obj)
            {
                HomeComments aPerson = obj as HomeComments;
                // A null argument or any object that is not a HomeComments ends in
                // ArgumentException.
                if (aPerson == null)
                {
                    throw new ArgumentException("Object is not Preson");
                }

                // Compares the raw date strings with culture-aware string rules, not as dates. For
                // example, "10" sorts before "2", because the first characters '1' and '2' decide.
                // A null comment_date on this instance throws NullReferenceException.
                return comment_date.CompareTo(aPerson.comment_date);
            }
        }
    }
}
