using System.CodeDom.Compiler;
using System.IO;
using System.Linq;
using Microsoft.CSharp;
using Xunit;

namespace com.torrimex.rte.tests
{
    public class DotNetTests
    {
        static readonly string Shop = Compile("shop", "namespace Shop{public struct Money{public decimal Amount;}" +
            "public class Args:System.EventArgs{public int Count;public override string ToString(){return \"rung \"+Count;}}" +
            "public class Bell{public int Count;public event System.EventHandler<Args> Rang;public void Ring(int n){Count+=n;if(Rang!=null)Rang(this,new Args{Count=Count});}}}");
        static readonly string Snip = Compile("snip", "public class Snippet{public static Shop.Bell NewBell(){return new Shop.Bell();}" +
            "public static decimal Add(int a,ref int total){total+=a;return total*1.5m;}" +
            "public static void Fail(string why){throw new System.Exception(\"failed: \"+why);}}", Shop);

        /// <summary>compiles the source into an assembly file of the name; its path</summary>
        internal static string Compile(string name, string source, params string[] references)
        {
            string path = Path.Combine(Path.GetTempPath(), "mgxpa-" + System.Guid.NewGuid().ToString("N"), name + ".dll");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            var parameters = new CompilerParameters(references.Concat(new[] { "System.dll", "System.Core.dll" }).ToArray(), path);
            Assert.Empty(new CSharpCodeProvider().CompileAssemblyFromSource(parameters, source).Errors);
            return path;
        }

        /// <summary>contexts 1..N (each takes two .NET object keys), the first current, the assembly under hash code 7</summary>
        internal static string Start(string assembly, int contexts = 1)
        {
            return string.Concat(Enumerable.Range(1, contexts).Select(i => "OnContextCreation " + i + " N\n")) + "SetCurrentContextID 1\n" +
                   "AddAssembly \"<assemblies><assembly hash='7' path='" + assembly + "'/></assemblies>\"\n";
        }

        static string Load { get { return "LoadAssembly snip bytes:" + Snip + " size:" + Snip + " N\n"; } }

        static string[] Results(string[] output, string handler)
        {
            return output.Where(l => l.StartsWith(handler + " ")).Select(l => l.Substring(handler.Length + 4)).ToArray();
        }

        [Fact]
        public void MagicAndDotNetValuesConvertBothWays()
        {
            string[] output = App.Run(Start("none") + "ConvertNonDNTypeToDefaultDNType 0 exp:N:12.5 exp:E:0\nConvertDNTypeToNonDNType 0 exp:E:1 exp:A:\n" +
                                      "ConvertDNTypeToNonDNType 0 exp:E:1 exp:L:\nConvertNonDNTypeToDefaultDNType 0 exp:U:Bob exp:E:0\n" +
                                      "ConvertDNTypeToDefaultMagicType exp:E:1\nConvertDNTypeToDefaultMagicType exp:E:2\nConvertDNTypeToDefaultMagicType exp:E:9\n");
            Assert.Equal(new[] { "1 srcExpVal=N:12.5 destExpVal=E:1", "1 srcExpVal=U:Bob destExpVal=E:2" }, Results(output, "ConvertNonDNTypeToDefaultDNType"));
            Assert.Equal(new[] { "1 srcExpVal=E:1 destExpVal=A:12.5", "1 srcExpVal=E:1 destExpVal=L:1" }, Results(output, "ConvertDNTypeToNonDNType"));
            Assert.Equal(new[] { "done expVal=N:12.5", "done expVal=U:Bob", "done expVal=0" }, Results(output, "ConvertDNTypeToDefaultMagicType"));
        }

        [Fact]
        public void ObjectsOfAValueAndAReferenceTypeAreUpdatedComparedNulledAndRemoved()
        {
            string[] output = App.Run(Start(Shop) + Load + "AddAssembly \"<assemblies><assembly hash='8' path='none.dll'/></assemblies>\"\n" +
                "CreateDNObjectsCollectionEntry 7 Shop.Money null\nCreateDNObjectsCollectionEntry 7 Shop.Bell null\n" +
                "KeyIsAssignableFrom 3 7 Shop.Money\nKeyIsAssignableFrom 4 7 Shop.Bell\nExecuteDotNetSnippet snip NewBell exp:U: 0\n" +
                "UpdateDNObject 4 5 N\nKeyIsAssignableFrom 4 7 Shop.Bell\nAreObjectsEqual key:O:4 key:O:5\nAreObjectsEqual key:O:3 key:O:4\n" +
                "CreateDNMemberInfo 3\nCopyDNMemberInfoCollectionEntry 1 0\nRemoveDNMemberInfo 1\nAreObjectsEqual key:M:2 key:O:3\n" +
                "UpdateDNObject 5 2 Y\nKeyIsAssignableFrom 5 7 Shop.Money\nKeyIsAssignableFrom 2 7 Shop.Bell\n" +
                "SetDNObjectNull 3\nSetDNObjectNull 4\nKeyIsAssignableFrom 3 7 Shop.Money\nKeyIsAssignableFrom 4 7 Shop.Bell\n" +
                "ClearDNObjectsCollectionEntries ints:3 1\nKeyIsAssignableFrom 3 7 Shop.Money\nIsDNObjectKeyValid 4\n" +
                "RemoveDNObjectsCollectionEntries ints:3,4 2 bools:Y,N\nIsDNObjectKeyValid 4\nGetDNFieldPreviousValueKey\n" +
                "TypesAreAssignable 7 Shop.Bell 7 Shop.Bell\nTypesAreAssignable 7 Shop.Bell 7 Shop.Money\nRemoveAssembly 7\nTypesAreAssignable 7 Shop.Bell 7 Shop.Bell\n");
            Assert.StartsWith("log: error: ", output.Line("log:"));
            Assert.Equal(new[] { "3", "4" }, Results(output, "CreateDNObjectsCollectionEntry"));
            Assert.Equal(new[] { "true", "false", "true", "true", "true", "true", "false", "false" }, Results(output, "KeyIsAssignableFrom"));
            Assert.Equal(new[] { "true", "false", "true" }, Results(output, "AreObjectsEqual"));
            Assert.Equal("CopyDNMemberInfoCollectionEntry -> done destDNMemberInfoCollectionKey=2", output.Line("Copy"));
            Assert.Equal(new[] { "true", "false" }, Results(output, "IsDNObjectKeyValid"));
            Assert.Equal("GetDNFieldPreviousValueKey -> 1", output.Line("GetDNField"));
            Assert.Equal(new[] { "true", "false", "false" }, Results(output, "TypesAreAssignable"));
        }

        [Fact]
        public void ASnippetRunsOnConvertedArgumentsAndItsExceptionIsKept()
        {
            string[] output = App.Run(Start(Shop) + "IsAssemblyLoaded snip\n" + Load + "IsAssemblyLoaded snip\n" +
                "ExecuteDotNetSnippet snip Add exp:N:4;N:10 2\nFreeMemory $result\nCreateDNMemberInfo 3\nCreateDNMemberInfo 4\n" +
                "ConvertDNTypeToDefaultMagicType exp:E:1\nConvertDNTypeToDefaultMagicType exp:E:2\n" +
                "ExecuteDotNetSnippet snip Fail exp:U:disk 1\nGetExceptionMessage\nOnRuntimeReset\nIsAssemblyLoaded snip\n");
            Assert.Equal(new[] { "false", "true", "false" }, Results(output, "IsAssemblyLoaded"));
            Assert.Equal("ExecuteDotNetSnippet -> 3,0,4 expValsPtr=N:4;N:10", output.Line("ExecuteDotNetSnippet"));
            Assert.Equal("FreeMemory -> done", output.Line("FreeMemory"));
            Assert.Equal(new[] { "done expVal=N:21.0", "done expVal=N:14" }, Results(output, "ConvertDNTypeToDefaultMagicType"));
            Assert.Equal("log: error: failed: disk", output.Line("log:"));
            Assert.Equal("GetExceptionMessage -> failed: disk", output.Line("GetExceptionMessage"));
        }

        [Fact]
        public void AnEventOfADotNetObjectReachesTheEngineOfEachContext()
        {
            string[] output = App.Run(Start(Shop, 2) + Load + "CreateDNObjectsCollectionEntry 7 Shop.Bell Rang\nExecuteDotNetSnippet snip NewBell exp:U: 0\n" +
                "UpdateDNObject 5 6 N\nuser dotnet 5 Ring 2\nIsDNObjectKeyValid 7\nCreateDNMemberInfo 12\nConvertDNTypeToDefaultMagicType exp:E:1\n" +
                "SetDNObjectNull 5\nuser dotnet 6 Ring 1\n");
            Assert.Equal(new[] { "core: ProcessDotNetEvent 1 -1 -1 Rang 9 [10]", "core: ProcessDotNetEvent 2 -1 -1 Rang 11 [12]" },
                         output.Where(l => l.StartsWith("core: ProcessDotNetEvent")));
            Assert.Equal("IsDNObjectKeyValid -> false", output.Line("IsDNObjectKeyValid"));
            Assert.Equal("ConvertDNTypeToDefaultMagicType -> done expVal=U:rung 2", output.Line("ConvertDNType"));
        }
    }
}
