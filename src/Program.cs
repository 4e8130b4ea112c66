/*
 * Runs a game service process: registers crash logging, sets the console to UTF-8, hands an
 * HDGameService and the ICmdLine interface to a ServiceContext, then blocks in the context's run
 * loop and closes the service after it returns.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using EasyGame;
using HD;

namespace Game
{
    /// <summary>
    /// Only its type, not an instance, is passed to LaunchCmdline alongside the service object.
    /// </summary>
    interface ICmdLine
    {
        Task ConnectServiceManager(string uri, int port, string sessionId);

        Task Launch(string agentPrefix);
        void save();
        void test();
        void LoadTable(string path);

        void LoadGameTables(string path, string encoding);
        
        void SetJP(bool isJP);

        void SetYahoo(string yahooApiUrl);

        void SetConnectionString(string connectionString);
        
        void DebugEnable(bool enable);

        void SetVectorApi(string keyString, string url);

        void SetServicePath(string path);

        void NewDay();

        void PetChange();
    }

    class Program
    {
        static void Main(string[] args)
        {
            var context = new ServiceContext();

            // Registered before startup so that early failures are logged too; logs each level of
            // the InnerException chain, writes the innermost one as fatal, then exits the context.
            AppDomain.CurrentDomain.UnhandledException += (sender, e) =>
            {
                Exception ex = (Exception)e.ExceptionObject;
                EasyGame.Log.Error("Error message: {0}\n\tCall Stack:{1}", ex.Message, ex.StackTrace);
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    EasyGame.Log.Error("Error message: {0}\n\tCall Stack:{1}", ex.Message, ex.StackTrace);
                }
                EasyGame.Log.Fatal("UnhandledException. Error message: {0}\n\tCall Stack:{1}\n\n", ex.Message, ex.StackTrace);
                context.Exit();
            };

            try
            {
                System.Console.InputEncoding = System.Text.Encoding.UTF8;
                System.Console.OutputEncoding = System.Text.Encoding.UTF8;
                Thread.CurrentThread.Name = "Main";

                HDGameService service = new HDGameService(); 
                context.LaunchCmdline(typeof(ICmdLine), service);

                // Blocks until the context stops; Close is skipped if an exception reaches the
                // catch.
                context.Run();

                Log.Info("service exit");

                service.Close();
            }
            catch (Exception ex)
            {
                Log.Error("service failed. error:{0}\ncall stack:{1}", ex.Message, ex.StackTrace);
            }
        }
    }
}
