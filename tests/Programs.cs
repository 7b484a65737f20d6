using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using MySql.Data.MySqlClient;
using Xunit;

// Every test here shares the console and the one jclhotel database.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    static class Programs
    {
        /// <summary>
        /// Calls the program's Main with the arguments a user would type and returns what it printed.
        /// </summary>
        public static string Run(Assembly program, params string[] args)
        {
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                program.EntryPoint.Invoke(null, new object[] { args });
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }

        /// <summary>
        /// Runs SQL on the database that the programs' own connection string names; gives the
        /// first column of every row.
        /// </summary>
        public static List<string> Sql(string sql)
        {
            var rows = new List<string>();
            using (var conn = new MySqlConnection("server=localhost;port=4444;uid=root;pwd=<password>;database=jclhotel;"))
            {
                conn.Open();
                using (var reader = new MySqlCommand(sql, conn).ExecuteReader())
                {
                    while (reader.Read())
                    {
                        rows.Add(Convert.ToString(reader[0]));
                    }
                }
            }
            return rows;
        }

        public static string TempDir()
        {
            var dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
