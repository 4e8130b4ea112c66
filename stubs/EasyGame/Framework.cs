// Small working replacement of the maker's EasyGame framework (not to be had): logging, JSON, CSV tables, MySQL.
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Text;
using MySqlConnector;
using Newtonsoft.Json;

namespace EasyGame
{
    public enum LogLevel
    {
        Debug,
        Info,
        Warning,
        Error,
        Fatal
    }

    public static class Log
    {
        private static HashSet <LogLevel> disabled = new HashSet <LogLevel> { LogLevel.Debug };

        public static void Enable(LogLevel level)
        {
            disabled.Remove(level);
        }

        public static void Disable(LogLevel level)
        {
            disabled.Add(level);
        }

        private static void Write(LogLevel level, string format, object[] args)
        {
            if (!disabled.Contains(level))
            {
                Console.WriteLine("{0:yyyy-MM-dd HH:mm:ss.fff} {1} {2}", DateTime.Now, level, args.Length == 0 ? format : string.Format(format, args));
            }
        }

        public static void Debug(string format, params object[] args)
        {
            Write(LogLevel.Debug, format, args);
        }

        public static void Info(string format, params object[] args)
        {
            Write(LogLevel.Info, format, args);
        }

        public static void Warning(string format, params object[] args)
        {
            Write(LogLevel.Warning, format, args);
        }

        public static void Error(string format, params object[] args)
        {
            Write(LogLevel.Error, format, args);
        }

        public static void Fatal(string format, params object[] args)
        {
            Write(LogLevel.Fatal, format, args);
        }
    }

    public static class JSON
    {
        public static T Parse <T>(string text)
        {
            return(JsonConvert.DeserializeObject <T>(text));
        }

        public static string Serialize(object value)
        {
            return(JsonConvert.SerializeObject(value));
        }
    }

    public static class CSVReader
    {
        public static Encoding encoding = Encoding.UTF8;

        public static IList Read(Type type, string file)
        {
            var lines  = File.ReadAllLines(file, encoding).Where(l => l.Trim() != "").ToArray();
            var fields = lines[0].Split(',').Select(n => type.GetField(n.Trim())).ToArray();
            var rows   = (IList)Activator.CreateInstance(typeof(List <>).MakeGenericType(type));
            foreach (var line in lines.Skip(1))
            {
                var row    = Activator.CreateInstance(type);
                var values = line.Split(',');
                for (var i = 0; i < fields.Length && i < values.Length; i++)
                {
                    if (fields[i] != null && values[i] != "")
                    {
                        fields[i].SetValue(row, Convert.ChangeType(values[i], fields[i].FieldType, CultureInfo.InvariantCulture));
                    }
                }
                rows.Add(row);
            }
            return(rows);
        }
    }

    public static class DatabaseMysql
    {
        private static string connectionString;

        public static void Initialize(string connection)
        {
            connectionString = connection;
        }

        private static MySqlCommand Command(string sql, object[] args)
        {
            var command = new MySqlCommand(sql, new MySqlConnection(connectionString));
            for (var i = 0; i < args.Length; i++)
            {
                var value = args[i];
                command.Parameters.AddWithValue("@p" + i, value is char[] chars ? new string(chars) : value == null || value is string || value.GetType().IsValueType ? value : JSON.Serialize(value));
            }
            command.Connection.Open();
            return(command);
        }

        private static object ToField(object value, Type type)
        {
            if (value is string text && type != typeof(string))
            {
                return(type == typeof(char[]) ? text.ToCharArray() : JsonConvert.DeserializeObject(text, type));
            }
            return(Convert.ChangeType(value, type));
        }

        public static List <T> QueryObjects <T>(string sql, params object[] args) where T : new()
        {
            var rows = new List <T>();
            using (var command = Command(sql, args))
            using (command.Connection)
            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    var row = new T();
                    for (var i = 0; i < reader.FieldCount; i++)
                    {
                        var field = typeof(T).GetField(reader.GetName(i), BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                        if (field != null && !reader.IsDBNull(i))
                        {
                            field.SetValue(row, ToField(reader.GetValue(i), field.FieldType));
                        }
                    }
                    rows.Add(row);
                }
            }
            return(rows);
        }

        public static void ExecuteSQL(string sql, params object[] args)
        {
            using (var command = Command(sql, args))
            using (command.Connection)
            {
                command.ExecuteNonQuery();
            }
        }

        public static async Task ExecuteSQLAsync(string sql, params object[] args)
        {
            using (var command = Command(sql, args))
            using (command.Connection)
            {
                await command.ExecuteNonQueryAsync();
            }
        }
    }
}
