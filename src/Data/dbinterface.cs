/*
 * Declares a single method through which implementers hand callers a SQLite connection.
 */
namespace DrasaVel.Data
{
     public  interface dbinterface
    {
        SQLite.SQLiteConnection GetConnection();
    }
}
