/*
 * Exercises the Fluent localisation code in two ways. Conformance runs go through Program.Main
 * against the shipped locales/custom_hero folder, against an edited copy of it, and with a bad
 * invocation, and are judged by exit code and the report's last line. FluentLanguages and
 * FluentCatalog are also called directly to check tag matching, source fallback, number
 * formatting, plural choice, multiline values and duplicate or invalid definitions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace CanaryLauncherUpdate
{
    public class FluentTests
    {
        private static string ShippedFolder()
        {
            string folder = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(folder, "locales", "custom_hero"))) folder = Path.GetDirectoryName(folder);
            return Path.Combine(folder, "locales", "custom_hero");
        }

        private static string LastLine(string path)
        {
            // Trailing newlines are trimmed first so the final element is the last real line, not
            // an empty string.
            string[] lines = File.ReadAllText(path).TrimEnd('\n').Split('\n');
            return lines[lines.Length - 1];
        }

        [Fact]
        public void ConformanceRunOverShippedFolderPasses()
        {
            string report = Path.GetTempFileName();
            Assert.Equal(0, Program.Main(new[] { FluentConformance.Argument, ShippedFolder(), report }));
            // The exact counts tie this test to the shipped data: 12 cases, 2 invalid and 9
            // negative, all passing.
            Assert.Equal("RESULT cases=12 pass=12 fail=0 invalid=2 invalid_pass=2 negative=9 negative_pass=9 syntax_errors=0 -> PASS", LastLine(report));
        }

        [Fact]
        public void StartRejectsMissingFlagAndMissingReportFile()
        {
            Assert.Equal(2, Program.Main(new string[0]));
            var output = new StringWriter();
            TextWriter original = Console.Out;
            Console.SetOut(output);
            try
            {
                // Without a report path the run returns 1 and writes its error to standard output,
                // so Console.Out is swapped out here and restored in finally for later tests.
                Assert.Equal(1, Program.Main(new[] { FluentConformance.Argument, ShippedFolder() }));
            }
            finally
            {
                Console.SetOut(original);
            }
            Assert.StartsWith("ERROR ArgumentException: usage: --fluent-conformance", output.ToString());
        }

        [Fact]
        public void ConformanceRunWithWrongExpectationFails()
        {
            // The tree is copied to a random temporary root so the expectation can be edited
            // without touching the shipped files.
            string shipped = ShippedFolder(), root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            foreach (string file in Directory.GetFiles(shipped, "*", SearchOption.AllDirectories))
            {
                string copy = Path.Combine(root, Path.GetRelativePath(shipped, file));
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
            string expected = Path.Combine(root, "_conformance", "expected.json");
            // Only case 1's expected text changes, so its report line shows the mismatch and the
            // overall result turns to FAIL.
            File.WriteAllText(expected, File.ReadAllText(expected).Replace("\"Hello, Ana!\"", "\"Hello, Bob!\""));
            string report = Path.Combine(root, "report.txt");
            Assert.Equal(1, Program.Main(new[] { FluentConformance.Argument, root, report }));
            Assert.Contains("CASE 1 en id=greeting expected=\"Hello, Bob!\" actual=\"Hello, Ana!\" -> FAIL", File.ReadAllText(report));
            Assert.EndsWith("-> FAIL", LastLine(report));
        }

        [Fact]
        public void FormatMatchesTagsCaseInsensitivelyAndFallsToSourceWithoutFallback()
        {
            var languages = FluentLanguages.Parse("{ \"source\": \"en\", \"languages\": [ { \"tag\": \"en\", \"plural\": \"one_is_1\", \"thousands\": \",\", \"decimal\": \".\" }, { \"tag\": \"pt-BR\", \"plural\": \"one_is_0_to_1\", \"thousands\": \".\", \"decimal\": \",\" } ] }");
            // The JSON has no fallback entry, so lookups that miss go straight to the source
            // language.
            Assert.Null(languages.Fallback);
            var catalog = new FluentCatalog(languages);
            catalog.Add("en", "only = English\ngold = { $n ->\n    [one] one\n   *[other] { $n } gold\n    }\n", "en.ftl");
            catalog.Add("pt-BR", "gold = { $n ->\n    [one] { $n } ouro\n   *[other] { $n } ouros\n    }\n", "pt.ftl");
            Assert.Empty(catalog.Errors);
            var args = new Dictionary<string, object> { { "n", 1234.5 } };
            // PT-br matches pt-BR despite case; 1234.5 is outside 0 to 1, so other is chosen and
            // pt-BR separators give 1.234,5.
            Assert.Equal("1.234,5 ouros", catalog.Format("PT-br", "gold", args));
            // pt-BR lacks only, so the en source value is used.
            Assert.Equal("English", catalog.Format("pt-br", "only", args));
            // fr is not listed, so en rules apply: 1234.5 is not 1, so other is chosen, giving
            // 1,234.5.
            Assert.Equal("1,234.5 gold", catalog.Format("fr", "gold", args));
        }

        [Fact]
        public void ParserJoinsIndentedLinesAndKeepsFirstDefinitions()
        {
            var catalog = new FluentCatalog(FluentLanguages.Parse("{ \"source\": \"en\", \"languages\": [] }"));
            catalog.Add("en", "# comment\r\n-t = first\r\n-t = second\r\nx =\r\n    a { -t }\r\n\r\n      b\r\nx = again\r\ny = { -t -> *[a] b }\r\n", "a.ftl");
            catalog.Add("en", "x = other file\n", "b.ftl");
            Assert.Equal(new[] { "a.ftl:8: id 'x' already defined", "a.ftl:9: a selector must be $variable or NUMBER($variable)", "b.ftl:1: id 'x' already defined in another en file" }, catalog.Errors.ToArray());
            // x's value starts on the next line; the common four-space indent is stripped, which
            // leaves the blank line and two spaces before b.
            Assert.Equal("a first\n\n  b", catalog.Format("en", "x", null));
            Assert.False(catalog.Has("en", "y"));
        }
    }
}
