/*
 * Reruns a test method in a new collectible load context so that every static field of the game
 * starts fresh, as in a new process. Run loads a second copy of the test assembly, makes an
 * instance of the same test class and invokes the named method. Inside that copy the
 * default-context check fails, so Run returns false and the test body goes on.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Loader;

// ゲームは 1 プロセスに 1 回起動する作りなので、起動するテストはそれぞれ新しいロードコンテキストで走らせる
// (静的な状態がすべて新しくなり、プロセスを起こし直したのと同じになる)
//   [Fact] public void Test() { if (Isolated.Run(this)) return; ... }
public static class Isolated
{
    class Context : AssemblyLoadContext
    {
        readonly string dir_;

        public Context(string dir) : base(isCollectible: true) { dir_ = dir; }

        protected override Assembly Load(AssemblyName name)
        {
            string path = Path.Combine(dir_, name.Name + ".dll");
            // Returning null hands the name to the default context, so only DLLs that sit beside
            // the tests get fresh copies.
            return File.Exists(path) ? LoadFromAssemblyPath(path) : null;
        }
    }

    public static bool Run(object test, [CallerMemberName] string method = null)
    {
        if (AssemblyLoadContext.GetLoadContext(typeof(Isolated).Assembly) != AssemblyLoadContext.Default) return false;
        var context = new Context(Path.GetDirectoryName(typeof(Isolated).Assembly.Location));
        try
        {
            var type = context.LoadFromAssemblyName(typeof(Isolated).Assembly.GetName()).GetType(test.GetType().FullName);
            type.GetMethod(method).Invoke(Activator.CreateInstance(type), null);
        }
        catch (TargetInvocationException e)
        {
            throw new Exception(e.InnerException.GetType().Name + ": " + e.InnerException.Message + "\n" + e.InnerException.StackTrace);
        }
        finally
        {
            context.Unload();
        }
        return true;
    }
}
