/*
 * Persists local app state in SQLite through a connection supplied by a platform dbinterface
 * implementation. It uses a settings table treated as one current record, the row with the highest
 * Id, and a Language table handled the same way. Most writers first copy the caller's values into
 * locals. If a row exists, they load the newest row with GetToken, copy the values onto it and
 * Update it; on an empty table some insert the caller's object while others write nothing. A
 * static lock serializes database calls across instances, and because C# locks are re-entrant,
 * methods that call GetCount or GetToken while holding it do not deadlock.
 */
using System;
using SQLite;
using DrasaVel.Models.ecommerce;
using System.Linq;
using Xamarin.Forms;

namespace DrasaVel.Data
{
    public class dbconnection
    {

        /// <summary>
        /// Set once in the constructor and shared by every method of this instance.
        /// </summary>
        SQLiteConnection sqlconnection;
        /// <summary>
        /// Static, so every dbconnection instance locks the same object; nested acquisitions by one
        /// thread, as in GetToken calling GetCount or the double lock in deleteall, re-enter it
        /// instead of blocking.
        /// </summary>
        static object collisionLock = new object();

        public dbconnection()
        {
            try
            {               
                sqlconnection = DependencyService.Get<dbinterface>().GetConnection();
                // sqlite-net's CreateTable creates a missing table and leaves an existing one and
                // its rows in place, so running both calls on every construction lets later
                // queries assume the tables exist.
                sqlconnection.CreateTable<settings>();
                sqlconnection.CreateTable<DrasaVel.Models.ecommerce.Language>();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void createtable()
        {
            try
            {
                lock (collisionLock)
                {
                    // Same settings-table creation the constructor already runs, here under the
                    // shared lock; stored rows are kept.
                    sqlconnection.CreateTable<settings>();
                }


            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public settings GetToken()
        {
            try
            {
                lock (collisionLock)
                {
                    // Returns the row with the highest Id, or null when the table is empty; for
                    // rows with Ids 1, 2 and 5 it returns the row with Id 5. The count and the
                    // query run under one lock, so no other locking writer can empty the table
                    // between them.
                    if (GetCount() > 0)
                    {
                        return sqlconnection.Table<settings>().OrderByDescending(s => s.Id).FirstOrDefault();
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public int GetCount()
        {
            try
            {
                lock (collisionLock)
                {
                    // Most update methods use a count above zero to choose between changing the
                    // stored row and inserting or skipping.
                    return sqlconnection.Table<settings>().Count();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void deleteall()
        {
            try
            {
                lock (collisionLock)
                {
                    lock (collisionLock)
                    {
                        // Dropping and recreating removes every row, so afterwards GetToken
                        // returns null and the insert branches of the upsert methods run again.
                        sqlconnection.DropTable<settings>();
                        sqlconnection.CreateTable<settings>();
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void AddToken(settings settings)
        {
            try
            {
                lock (collisionLock)
                {
                    // Inserts without looking for an existing row, so a second call adds another
                    // row and GetToken reads back only the one with the highest Id.
                    sqlconnection.Insert(settings);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void AddorupdateToken(settings settings)
        {
            try
            {
                // The caller's values are copied first because in the update branch the parameter
                // is reassigned to the stored row, and reading it afterwards would give the stored
                // values instead.
                string userid = settings.userid;
                string userName = settings.userName;
                string token = settings.access_token;
                Guid session_sid = settings.session_sid;
                Boolean remember = settings.remember;
                string pwd = settings.password;
                // Empty table: the caller's object itself is inserted, including its session_sid
                // and remember flag, with user name and password blanked unless remember is true;
                // with remember false, userName "u1" and password "x" are stored as empty strings.
                if (GetCount() == 0)
                {
                    if (remember == true)
                    {
                        settings.userName = userName;
                        settings.password = pwd;
                    }
                    else
                    {
                        settings.userName = "";
                        settings.password = "";
                    }
                    settings.userid = userid;
                    settings.access_token = token;
                    lock (collisionLock)
                    {
                        sqlconnection.Insert(settings);
                    }
                }
                else
                {
                    settings = GetToken();
                    if (settings.userid != null || settings.userid != "")
                    {
                        // A stored session id is kept; the caller's session_sid is used only when
                        // the stored one is Guid.Empty.
                        if (settings.session_sid == Guid.Empty)
                        {
                            settings.session_sid = session_sid;
                        }
                    }
                    // userid, token and remember replace the stored values, while shipping and
                    // other fields of the stored row stay as they were.
                    settings.userid = userid;
                    settings.access_token = token;
                    settings.remember = remember;
                    if (remember == true)
                    {
                        settings.userName = userName;
                        settings.password = pwd;
                    }
                    else
                    {
                        settings.userName = "";
                        settings.password = "";
                    }
                    lock (collisionLock)
                    {
                        sqlconnection.Update(settings);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void LogoutDelete()
        {
            try
            {
               
               // Clears userid, access token, user name and password on the newest row, keeping
               // session_sid, remember and shipping details, so those values remain after logout.
               string userid = "";
                string userName = "";
                string token = "";
                string pwd = "";
                // The fallback only avoids dereferencing null when no row exists; nothing is
                // inserted in that case.
                settings settings = GetToken() ?? new settings();
                settings.userid = userid;
                settings.access_token = token;
                settings.userName = userName;
                settings.password = pwd;

                lock (collisionLock)
                {
                    sqlconnection.Update(settings);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void update(settings settings)
        {
            try
            {
                lock (collisionLock)
                {
                    // Writes the caller's object as given, with no merge against the stored row,
                    // so every column takes the object's values; the other update methods copy
                    // onto GetToken's row instead.
                    sqlconnection.Update(settings);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void updatesession(settings settings)
        {
            try
            {
                // Copies shipping name, city, address, email, phone, country and session id onto
                // the newest row; on an empty table nothing is written, so this cannot create the
                // first row.
                string name = settings.shipping_name;
                string city = settings.shipping_city;
                string address = settings.shipping_address;
                string email = settings.personal_email;
                string phone = settings.phone_number;
                int country_id = settings.country_id;

                Guid session_sid = settings.session_sid;

                if (GetCount() > 0)
                {
                    settings = GetToken();
                    settings.session_sid = session_sid;
                    settings.shipping_name = name;
                    settings.shipping_city = city;
                    settings.shipping_address = address;
                    settings.personal_email = email;
                    settings.phone_number = phone;
                    settings.country_id = country_id;
                    lock (collisionLock)
                    {
                        sqlconnection.Update(settings);
                    }
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void updatepersonaldetails(settings settings)
        {
            try
            {
                // Same as updatesession, but the stored session_sid is left unchanged.
                string name = settings.shipping_name;
                string city = settings.shipping_city;
                string address = settings.shipping_address;
                string email = settings.personal_email;
                string phone = settings.phone_number;
                int country_id = settings.country_id;


                if (GetCount() > 0)
                {
                    settings = GetToken();
                    settings.shipping_name = name;
                    settings.shipping_city = city;
                    settings.shipping_address = address;
                    settings.personal_email = email;
                    settings.phone_number = phone;
                    settings.country_id = country_id;
                    lock (collisionLock)
                    {
                        sqlconnection.Update(settings);
                    }
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void updateversion(settings settings)
        {
            try
            {
                // Existing row: only versioninapp changes. Empty table: the caller's whole object
                // is inserted, so its other fields become the first stored row.
                string version = settings.versioninapp;
                if (GetCount() > 0)
                {
                    settings = GetToken();
                    settings.versioninapp = version;
                    lock (collisionLock)
                    {
                        sqlconnection.Update(settings);
                    }

                }
                else
                {
                    lock (collisionLock)
                    {
                        sqlconnection.Insert(settings);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        public void updateuserid(settings settings)
        {
            try
            {
                
                // Replaces only userid on the newest row and does nothing on an empty table.
                string userid = settings.userid;
               
                if (GetCount() > 0)
                {
                    settings = GetToken();
                    settings.userid = userid;
                    lock (collisionLock)
                    {
                        sqlconnection.Update(settings);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void AddUserid(string profile_sid,Guid session_sid)
        {
            // Sets userid and session_sid on the newest stored row when one exists; otherwise
            // inserts a new row built from just these two values.
            settings settings = new settings();
            settings.userid = profile_sid;
            settings.session_sid = session_sid;

            try
            {
                settings stored = GetToken();
                if (stored != null)
                {
                    settings = stored;
                    settings.userid = profile_sid;
                    settings.session_sid = session_sid;
                    lock (collisionLock)
                    {
                        sqlconnection.Update(settings);
                    }
                }
                else
                {
                    sqlconnection.Insert(settings);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void AddUseridwithnorowcheck(string profile_sid, Guid session_sid)
        {
            // Inserts a new row holding only userid and session_sid and leaves any stored row
            // untouched; tokens and shipping details from earlier rows are not copied into it.
            settings settings = new settings();
            settings.userid = profile_sid;
            settings.session_sid = session_sid;
     
            try
            {
                if (settings != null)
                {
                    lock (collisionLock)
                    {
                        sqlconnection.Insert(settings);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void DeleteAllSettings()
        {
            // Removes every settings row but keeps the table, unlike deleteall, which drops and
            // recreates it.
            sqlconnection.DeleteAll<settings>();
        }

        public settings GetLatest()
        {
            try
            {
                lock (collisionLock)
                {
                // Same query as GetToken: the newest row by Id, or null when there is none.
                if (GetCount() > 0)
                {
                    return sqlconnection.Table<settings>().OrderByDescending(s => s.Id).FirstOrDefault();
                }
                else
                {
                    return null;
                }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        public void AddGoogleCredentials(string googleid, string email)
        {
            // Marks the record as a Google user with the given id and email. It inserts a new row
            // when the table is empty and otherwise updates the newest row.
            settings settings = new settings();
            try
            {
                // These locals are read from a newly constructed settings, not from stored data,
                // so they carry only that object's initial values.
                string userid = settings.userid;
                string userName = settings.userName;
                string token = settings.access_token;
                Guid session_sid = settings.session_sid;
                Boolean remember = settings.remember;
                string pwd = settings.password;
                if (GetCount() == 0)
                {
                    settings.Email = email;
                    settings.googleuserid = googleid;
                    settings.is_google_user = true;
                    lock (collisionLock)
                    {
                        sqlconnection.Insert(settings);
                    }
                }
                else
                {
                    settings = GetToken();
                    settings.Email = email;
                    settings.googleuserid = googleid;
                    settings.is_google_user = true;
                    // The stored session id is kept unless it is Guid.Empty, in which case the new
                    // object's initial session_sid is written.
                    if (settings.session_sid == Guid.Empty)
                    {
                        settings.session_sid = session_sid;
                    }
                    lock (collisionLock)
                    {
                        sqlconnection.Update(settings);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void UpdateGoogleAccessToken(string accesstoken, string userid)
        {
            // Stores the access token and userid and sets is_google_user. It inserts the first row
            // when none exists, and otherwise updates the newest one with the same session_sid
            // rule as AddorupdateToken.
            settings settings = new settings();
            try
            {
                string userName = settings.userName;
                
                Guid session_sid = settings.session_sid;
                Boolean remember = settings.remember;
                string pwd = settings.password;
                if (GetCount() == 0)
                {
                    settings.access_token = accesstoken;
                    settings.userid = userid;
                    settings.is_google_user = true;
                    lock (collisionLock)
                    {
                        sqlconnection.Insert(settings);
                    }
                }
                else
                {
                    settings = GetToken();
                    if (settings.userid != null || settings.userid != "")
                    {
                        if (settings.session_sid == Guid.Empty)
                        {
                            settings.session_sid = session_sid;
                        }
                    }
                    settings.access_token = accesstoken;
                    settings.userid = userid;
                    settings.is_google_user = true;
                    lock (collisionLock)
                    {
                        sqlconnection.Update(settings);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        //language
        public void createtableLang()
        {
            try
            {
                // Creates the Language table if missing and keeps its rows, as the constructor
                // does.
                lock (collisionLock)
                {
                    sqlconnection.CreateTable<DrasaVel.Models.ecommerce.Language>();
                }


            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public int GetlangCount()
        {
            try
            {
                lock (collisionLock)
                {
                    return sqlconnection.Table<DrasaVel.Models.ecommerce.Language>().Count();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public DrasaVel.Models.ecommerce.Language GetData()
        {
            try
            {
                lock (collisionLock)
                {
                    // Returns the Language row with the highest Id, or null when there is none;
                    // this mirrors GetToken for the settings table.
                    if (GetlangCount() > 0)
                    {
                        return sqlconnection.Table<DrasaVel.Models.ecommerce.Language>().OrderByDescending(s => s.Id).FirstOrDefault();
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public void AddorupdateLanguage(DrasaVel.Models.ecommerce.Language language)
        {
            try
            {
                // Keeps one current language: the caller's object is inserted when the table is
                // empty, otherwise only lang is written onto the newest row. lang is captured
                // first because language is reassigned to the stored row before the update.
                string lang = language.lang;

                if (GetlangCount() == 0)
                {
                    language.lang = lang;


                    lock (collisionLock)
                    {
                        sqlconnection.Insert(language);
                    }
                }
                else
                {
                    language = GetData();



                    language.lang = lang;

                    lock (collisionLock)
                    {
                        sqlconnection.Update(language);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        //language
    }
}
