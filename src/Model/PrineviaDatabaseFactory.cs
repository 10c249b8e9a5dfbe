/*
 * Hands out a new SqliteDatabaseModel as IPrineviaDatabase on each call.
 */
namespace AlteNex.Model
{
    using AlteNex.DataService;

    public static class PrineviaDatabaseFactory
    {
        public static IPrineviaDatabase CreateDatabaseModel()
        {
            return new SqliteDatabaseModel();
        }
    }
}
