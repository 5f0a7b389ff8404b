/*
 * Finds the [Test] methods by reflection and runs each between Ui.Setup and Ui.Teardown, so that
 * every test gets fresh settings, a new study folder and its own dialog answerers; a failing test
 * is printed and counted, and the run goes on.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace ObveTix.Tests
{
    [AttributeUsage(AttributeTargets.Method)]
    class TestAttribute : Attribute
    {
    }

    /// <summary>
    /// Runs every [Test] method one after the other on this one UI thread, as the program runs
    /// its forms, and ends with "part: N passed, N failed". Names given on the command line run
    /// only those tests.
    /// </summary>
    static class Runner
    {
        [STAThread]
        static int Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            int passed = 0;
            int failed = 0;
            var tests = typeof(Runner).Assembly.GetTypes()
                .SelectMany(t => t.GetMethods(BindingFlags.Public | BindingFlags.Static))
                .Where(m => m.IsDefined(typeof(TestAttribute), false));
            foreach (MethodInfo test in tests)
            {
                // Names are matched against the bare method name, so one name runs every test
                // class's method of that name.
                if (args.Length > 0 && !args.Contains(test.Name))
                {
                    continue;
                }
                string name = test.DeclaringType.Name + "." + test.Name;
                try
                {
                    Ui.Setup();
                    test.Invoke(null, null);
                    Ui.Teardown();
                    passed++;
                    Console.WriteLine("PASS " + name);
                }
                catch (Exception e)
                {
                    failed++;
                    // Invoke wraps the test's own exception in a TargetInvocationException;
                    // unwrapping shows the failed check itself.
                    Exception cause = e is TargetInvocationException ? e.InnerException : e;
                    Console.WriteLine("FAIL " + name + ": " + cause);
                    try
                    {
                        // A Teardown that throws after a passing test lands here too, so that test
                        // counts as failed.
                        Ui.Teardown();
                    }
                    catch (Exception teardown)
                    {
                        Console.WriteLine("  teardown: " + teardown.Message);
                    }
                }
            }
            Console.WriteLine(Ui.Part + ": " + passed + " passed, " + failed + " failed");
            // If no name matches, no test runs and the exit code is 0.
            return failed == 0 ? 0 : 1;
        }
    }
}
