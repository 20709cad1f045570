/*
 * Exercises the COM bridge from the .NET side. ComLink loads an assembly, lists its classes and
 * creates objects wrapped in ClassCOM. ClassCOM calls methods by name with the arguments packed in
 * a ListCOM, picks the overload that matches the argument types, records the last exception and
 * hooks events. Compilator turns C# source into a DLL that ComLink then loads and calls, which
 * links the two halves. Some types come from the bridge's own assembly, found through
 * typeof(ComLink).Assembly.Location.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace NorlaLio.Tests
{
    public class BridgeTests
    {
        /// <summary>
        /// Packs the given values into a ListCOM, the argument form that NewClass, Call and
        /// SetEvent take.
        /// </summary>
        static ListCOM Args(params object[] values)
        {
            return new ListCOM(values);
        }

        [Fact]
        public void ComLinkLoadsAnAssemblyListsCreatesAndCalls()
        {
            ComLink link = new ComLink();
            link.Init(typeof(ComLink).Assembly.Location);
            ListCOM classes = link.GetClassList();
            // ListCOM.Get is 1-based, so the range runs from 1 to Count. With three classes that
            // means Get(1), Get(2) and Get(3).
            Assert.Contains("NorlaLio.IbanClass", Enumerable.Range(1, classes.Count()).Select(i => (string)classes.Get(i)));

            ClassCOM iban = link.NewClass("NorlaLio.IbanClass", Args());
            ListCOM param = Args("BE68 5390 0754 7034");
            // Arguments go by ref because Call can write ref arguments back into the list. The
            // call returns true for this IBAN.
            Assert.Equal(true, iban.Call("IbanCheckValid", ref param));
            Assert.Equal("NorlaLio.IbanClass", iban.GetObjType());
        }

        [Fact]
        public void CallWrapsObjectsAndReadsBackRefArguments()
        {
            ClassCOM list = new ClassCOM(new List());
            ListCOM param = Args(new ClassCOM(new List()));
            // The argument is a ClassCOM that wraps another List. When the value is read back with
            // GetValue it comes out wrapped in a ClassCOM.
            list.Call("AddValue", ref param);
            // A null ListCOM stands for a call with no arguments.
            ListCOM none = null;
            Assert.Equal(1, list.Call("Size", ref none));
            ListCOM at = Args(0);
            Assert.IsType<ClassCOM>(list.Call("GetValue", ref at));

            // An empty argument from the host goes through as null.
            ListCOM empty = Args(new object[] { null });
            list.Call("AddValue", ref empty);
            Assert.Equal(2, list.Call("Size", ref none));

            ListCOM wrong = Args("x", "y");
            // No Size overload takes two strings. The exception message names the method and the
            // runtime types of the arguments, joined by commas.
            Exception ex = Assert.Throws<Exception>(() => list.Call("Size", ref wrong));
            Assert.Contains("Unknow or not public method Size with parameter(s) String,String", ex.Message);
        }

        [Fact]
        public void LastExceptionIsEmptyUntilACallFailsAndAfterItIsCleared()
        {
            ClassCOM list = new ClassCOM(new List());
            Assert.Null(list.GetLastException());
            ListCOM wrong = Args("x", "y");
            Assert.Throws<Exception>(() => list.Call("Size", ref wrong));
            // GetLastException returns a ListCOM keyed by property name, here "Message". It stays
            // null until a call fails, and again after ClearLastException.
            Assert.Contains("Unknow or not public method Size", (string)list.GetLastException().Get("Message"));
            list.ClearLastException();
            Assert.Null(list.GetLastException());

            ComLink link = new ComLink();
            link.Init(typeof(ComLink).Assembly.Location);
            Assert.Null(link.GetLastException());
            ListCOM none = new ListCOM();
            // An unknown static method throws, and the exception is also stored on the ComLink
            // itself, not only on a ClassCOM.
            Assert.ThrowsAny<Exception>(() => link.StaticCall("NorlaLio.IbanClass", "Nothing", ref none));
            Assert.NotNull(link.GetLastException());
            link.ClearLastException();
            Assert.Null(link.GetLastException());
        }

        /// <summary>
        /// Show has an int and a string overload, so Call has to choose by argument type. Title
        /// takes only a string.
        /// </summary>
        public class Printer
        {
            public string Show(int value) { return "number " + value; }
            public string Show(string value) { return "text " + value; }
            public string Title(string value) { return "title " + value; }
        }

        [Fact]
        public void CallPicksTheOverloadThatTakesTheArgumentsTypes()
        {
            ClassCOM printer = new ClassCOM(new Printer());
            ListCOM number = Args(7);
            ListCOM text = Args("seven");
            Assert.Equal("number 7", printer.Call("Show", ref number));
            Assert.Equal("text seven", printer.Call("Show", ref text));
            // An empty argument from the host still goes to a text parameter, as null.
            ListCOM empty = Args(new object[] { null });
            // The null reaches the string parameter, and joining null to "title " gives "title "
            // with nothing after it.
            Assert.Equal("title ", printer.Call("Title", ref empty));
        }

        [Fact]
        public void NewClassRejectsUnknownClassAndConstructor()
        {
            ComLink link = new ComLink();
            link.Init(typeof(ComLink).Assembly.Location);
            // An unknown class name and a constructor call with the wrong argument types give two
            // separate messages.
            Assert.Contains("Unknow class NorlaLio.Nothing", Assert.Throws<Exception>(() => link.NewClass("NorlaLio.Nothing", Args())).Message);
            Assert.Contains("invalid constructor parameters", Assert.Throws<Exception>(() => link.NewClass("NorlaLio.IbanClass", Args(1))).Message);
        }

        public class Raiser
        {
            public event EventHandler Done;
            public int Seen;
            public void Raise() { Done?.Invoke(this, EventArgs.Empty); }
            public void OnDone(object sender, EventArgs e) { Seen++; }
        }

        [Fact]
        public void SetEventHooksAHandlerObjectOrTheWrappedObject()
        {
            Raiser source = new Raiser();
            Raiser handler = new Raiser();
            ClassCOM wrapped = new ClassCOM(source);
            // With a ClassCOM and a method name, the handler object's OnDone is hooked. With only
            // a name, the wrapped object's own method is hooked. A single Raise then adds one to
            // each counter.
            wrapped.SetEvent("Done", Args(new ClassCOM(handler), "OnDone"));
            wrapped.SetEvent("Done", Args("OnDone"));
            source.Raise();
            Assert.Equal(1, handler.Seen);
            Assert.Equal(1, source.Seen);
        }

        [Fact]
        public void CompilatorCompilesAClassThatComLinkRuns()
        {
            string dir = Path.Combine(Path.GetTempPath(), "norlalio-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string dll = Path.Combine(dir, "Adder.dll");
            Compilator compilator = new Compilator();
            // Arguments are the source, the output DLL path, the framework version text and a
            // flag. AddAssembly adds a reference before Compile.
            compilator.Init("namespace Host { public class Adder { public int Add(int a, int b) { return a + b; } } }", dll, "v4.0", false);
            compilator.AddAssembly("System.dll");
            Assert.True(compilator.Compile(), compilator.GetError());

            // A warning alone (an unused variable) is no failure.
            Compilator warned = new Compilator();
            warned.Init("public class W { public void M() { int unused; } }", Path.Combine(dir, "W.dll"), "v4.0", false);
            Assert.True(warned.Compile(), warned.GetError());

            ComLink link = new ComLink();
            link.Init(dll);
            ClassCOM adder = link.NewClass("Host.Adder", new ListCOM());
            ListCOM param = Args(2, 3);
            // The compiled DLL loads like any other assembly: Add called with 2 and 3 returns 5.
            Assert.Equal(5, adder.Call("Add", ref param));

            Compilator broken = new Compilator();
            broken.Init("public class X { int }", Path.Combine(dir, "X.dll"), "v4.0", false);
            Assert.False(broken.Compile());
            Assert.StartsWith("(1,", broken.GetError());
        }
    }
}
