using Xunit; using Xunit.Abstractions; using System.Linq;
namespace GameTests { public class MgrDebugTmp { readonly ITestOutputHelper o; public MgrDebugTmp(ITestOutputHelper o){this.o=o;}
[Fact] public void Dbg() { var run = new GameRun();
var f = typeof(ScUIManager).GetField("windowDict", System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Instance);
var d = (System.Collections.IDictionary)f.GetValue(ScUIManager.Instance);
foreach (System.Collections.DictionaryEntry e in d) { var w = (UnityEngine.Object)e.Value; o.WriteLine(e.Key + " " + (w == null ? "NULL" : w.GetType().Name));
 try { ((ScWindowBhvr)e.Value).SetUpWindow(); } catch (System.Exception ex) { o.WriteLine("  EX " + ex.GetType().Name + " " + ex.StackTrace.Split('\n')[0]); } }
}}}
