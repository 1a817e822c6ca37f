/*
 * Defines the plain data records the app keeps for films, the theatres showing them, and forum
 * posts with their comments, all nested inside Cinema, which holds no data of its own. Each
 * property just reads or writes its backing field with no checks, so null or empty strings pass
 * through as given. App holds CinemaClass items in lst_Cinema, which CinemaDetail searches by Id.
 * App also writes lists of Person_Files to forum.dat with DataContractSerializer and reads them
 * back at launch and after a tombstone. Only Person_Files carries logic, an ordering by its full
 * date text.
 */
using System;
using System.Collections.Generic;


namespace DaltaVel
{
    public class Cinema
    {
        /// <summary>
        /// One comment under a forum post; Person_Files keeps a list of these in forum_comments.
        /// All four values are strings, the id and date included, so nothing here parses or
        /// validates them.
        /// </summary>
        public class ForumComments
        {
            private string comment_id;
            public string Comment_id
            {
                get { return comment_id; }
                set
                {

                    comment_id = value;
                }

            }

            private string comment_name;
            public string Comment_name
            {
                get { return comment_name; }
                set
                {

                    comment_name = value;
                }

            }
            /// <summary>
            /// Unlike the other backing fields this one is public, so code can set comment_date
            /// directly and Comment_date returns that same value.
            /// </summary>
            public string comment_date;
            public string Comment_date
            {
                get { return comment_date; }
                set
                {
                    comment_date = value;
                }

            }
            private string comment_text;
            public string Comment_text
            {
                get { return comment_text; }
                set
                {

                    comment_text = value;
                }

            }

        }

        /// <summary>
        /// A forum post with its title, text, header, image, category, id and two date strings,
        /// plus its comment list and a comment count. The count is a separate string that nothing
        /// here derives from forum_comments, so whoever fills the object has to keep the two in
        /// step.
        /// </summary>
        public class Person_Files
        {

            private string color_name;
            public string Color_name
            {
                get { return color_name; }
                set
                {
                    color_name = value;
                }
            }

            /// <summary>
            /// Starts null, so forum_comments returns null until a list is assigned; code that
            /// enumerates it needs a list set first or a null check.
            /// </summary>
            private List<ForumComments> comments;

            public List<ForumComments> forum_comments
            {
                get { return comments; }
                set { comments = value; }
            }

            private string commentscount;
            public string Commentscount
            {
                get { return commentscount; }
                set
                {
                    commentscount = value;
                }

            }

            public string Thumbtitle
            {
                get { return thumbtitle; }
                set
                {

                    thumbtitle = value;
                }

            }
            private string thumbtitle;
            public string Fulldate
            {
                get { return fulldate; }
                set
                {

                    fulldate = value;
                }

            }
            /// <summary>
            /// Compared by CompareTo; kept apart from date, which has its own Date property.
            /// </summary>
            private string fulldate;
            private string id;
            public string Id
            {
                get { return id; }
                set
                {
                    id = value;
                }
            }
            private string text;
            public string Text
            {
                get { return text; }
                set
                {

                    text = value;
                }

            }

            private string date;
            public string Date
            {
                get { return date; }
                set
                {

                    date = value;
                }

            }

            private string category;
            public string Category
            {
                get { return category; }
                set
                {

                    category = value;
                }

            }

            private string title;
            public string Title
            {
                get { return title; }
                set
                {

                    title = value;
                }

            }

            private string appimage;
            public string AppImage
            {
                get { return appimage; }
                set
                {

                    appimage = value;
                }

            }

            private string header;
            public string Header
            {
                get { return header; }
                set
                {

                    header = value;
                }

            }
            /// <summary>
            /// Orders two posts by the text of fulldate, not by parsed dates. The comparison is
            /// textual and follows character order: with values "9" and "10", "9" compares greater
            /// because '9' comes after '1'. A null fulldate on this instance throws
            /// NullReferenceException, while a null fulldate on the other post makes the result
            /// positive.
            /// </summary>
            public int CompareTo(object obj)
            {
                // The as cast yields null both for a null argument and for an object of another
                // type, so this single check turns either case into ArgumentException.
                Person_Files building = obj as Person_Files;
                if (building == null)
                {
                    throw new ArgumentException("Object is not Preson");
                }

                return this.fulldate.CompareTo(building.fulldate);
            }


        }

        /// <summary>
        /// One theatre showing a film: its id, name and schedule text, all kept as strings.
        /// CinemaClass holds a list of these in cinema_details.
        /// </summary>
        public class innercinema
        {
            private string cinemaid;
            private string cine_nom;
            private string cine_horaires;
            public string Cine_nom
            {
                get { return cine_nom; }
                set
                {
                    cine_nom = value;
                }
            }
            public string Cinemaid
            {
                get { return cinemaid; }
                set
                {
                    cinemaid = value;
                }
            }
            public string Cine_horaires
            {
                get { return cine_horaires; }
                set
                {
                    cine_horaires = value;
                }
            }

        }

        /// <summary>
        /// A film entry as CinemaDetail shows it: Title, Genres, Realisateur, Distributeur, Duree,
        /// Acteur, Fulltext as the synopsis, and AppImage. CinemaDetail passes AppImage to the Uri
        /// constructor, so there it has to be an absolute address.
        /// </summary>
        public class CinemaClass
        {
            private string title;
            private string appimage;
            private string header;
            private string text;
            private string date;
            private string category;
            private string id;
            private string commentscount;
            private string realisateur;
            private string genres;
            private string distributeur;
            private string fulltext;
            private string duree;
            private string acteur;
            /// <summary>
            /// Null until cinema_details is assigned.
            /// </summary>
            private List<innercinema> cinemas;

            public string Acteur
            {
                get { return acteur; }
                set
                {

                    acteur = value;
                }

            }

            public string Duree
            {
                get { return duree; }
                set
                {

                    duree = value;
                }

            }
            public string Fulltext
            {
                get { return fulltext; }
                set
                {

                    fulltext = value;
                }

            }
            public string Distributeur
            {
                get { return distributeur; }
                set
                {

                    distributeur = value;
                }

            }

            public List<innercinema> cinema_details
            {
                get { return cinemas; }
                set { cinemas = value; }
            }
            public string Genres
            {
                get { return genres; }
                set
                {

                    genres = value;
                }

            }

            public string Realisateur
            {
                get { return realisateur; }
                set
                {

                    realisateur = value;
                }

            }

            public string Commentscount
            {
                get { return commentscount; }
                set
                {

                    commentscount = value;
                }

            }

            /// <summary>
            /// CinemaDetail compares this with the id query value using ordinal string equality, so
            /// case and spacing have to agree exactly.
            /// </summary>
            public string Id
            {
                get { return id; }
                set
                {

                    id = value;
                }

            }

            public string Text
            {
                get { return text; }
                set
                {

                    text = value;
                }

            }

            public string Date
            {
                get { return date; }
                set
                {

                    date = value;
                }

            }

            public string Category
            {
                get { return category; }
                set
                {

                    category = value;
                }

            }

            public string Title
            {
                get { return title; }
                set
                {

                    title = value;
                }

            }

            public string AppImage
            {
                get { return appimage; }
                set
                {

                    appimage = value;
                }

            }

            public string Header
            {
                get { return header; }
                set
                {

                    header = value;
                }

            }
        }
    }
}
