// Stand-in for cmd.exe, the Windows command interpreter, which this machine lacks. It runs only
// "cmd.exe /c <file>.bat args" and only the batch subset the program's batch files use: @ and
// echo off/on, echo, rem and ::, %0..%9, %NAME% and %%, set NAME=value, cd [/d], if [not] exist,
// if [not] errorlevel N, exit [/b] [N], and running a program (a managed .exe runs under Mono)
// with an optional 2>&1. Backslashes in a line are read as path separators.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace Cmd
{
    public static class Program
    {
        static int errorLevel = 0;
        static bool echo = true;

        public static int Main(string[] args)
        {
            if (args.Length < 2 || args[0].ToLower() != "/c")
            {
                Console.Error.WriteLine("Usage: cmd /c <batch file> [arguments]");
                return 1;
            }

            string batch = args[1].Replace('\\', '/');
            if (!File.Exists(batch))
            {
                Console.Error.WriteLine("'" + args[1] + "' is not recognized as an internal or external command,\r\noperable program or batch file.");
                return 1;
            }

            // The runtime has already split the arguments and removed their quotes, which cmd
            // keeps in %1; any past the ninth are dropped, so shift and %* have none.
            string[] parameters = new string[10];
            parameters[0] = args[1];
            for (int i = 2; i < args.Length && i < 11; i++)
                parameters[i - 1] = args[i];

            foreach (string rawLine in File.ReadAllLines(batch))
            {
                int? exit = RunLine(rawLine, parameters);
                if (exit.HasValue)
                    return exit.Value;
            }
            return errorLevel;
        }

        /// <summary>
        /// Runs one batch line; returns the exit code when the line ends the batch.
        /// </summary>
        static int? RunLine(string rawLine, string[] parameters)
        {
            string line = Expand(rawLine.Trim(), parameters);
            bool quiet = line.StartsWith("@");
            if (quiet)
                line = line.Substring(1).TrimStart();
            if (line.Length == 0 || line.StartsWith("::") || line.StartsWith(":"))
                return null;
            if (echo && !quiet)
                Console.WriteLine(Directory.GetCurrentDirectory() + ">" + line);
            return RunCommand(line);
        }

        static int? RunCommand(string line)
        {
            string word = FirstWord(line);
            string rest = line.Substring(word.Length).Trim();

            switch (word.ToLower())
            {
                case "rem":
                    return null;
                // A bare echo prints an empty line rather than cmd's echo state, and echo. is not
                // recognized here: it reaches RunProgram as a program name and fails with 9009.
                case "echo":
                    if (rest.ToLower() == "off") echo = false;
                    else if (rest.ToLower() == "on") echo = true;
                    else Console.WriteLine(rest);
                    return null;
                case "set":
                    int equals = rest.IndexOf('=');
                    if (equals > 0)
                    {
                        // The earlier Trim drops trailing blanks of the value and the name is
                        // trimmed too, where cmd keeps both: set A = 1 sets A, not cmd's "A ", to
                        // " 1".
                        string value = rest.Substring(equals + 1);
                        Environment.SetEnvironmentVariable(rest.Substring(0, equals).Trim(), value.Length == 0 ? null : value);
                    }
                    return null;
                case "cd":
                case "chdir":
                    if (rest.ToLower().StartsWith("/d "))
                        rest = rest.Substring(3).Trim();
                    try
                    {
                        // A bare cd fails on the empty path and reports an error, where cmd prints
                        // the current folder.
                        Directory.SetCurrentDirectory(Unquote(rest).Replace('\\', '/'));
                        errorLevel = 0;
                    }
                    catch (Exception)
                    {
                        Console.Error.WriteLine("The system cannot find the path specified.");
                        errorLevel = 1;
                    }
                    return null;
                case "exit":
                    if (rest.ToLower().StartsWith("/b"))
                        rest = rest.Substring(2).Trim();
                    int code = errorLevel;
                    if (rest.Length > 0)
                        int.TryParse(FirstWord(rest), out code);
                    return code;
                case "if":
                    return RunIf(rest);
                default:
                    return RunProgram(line);
            }
        }

        static int? RunIf(string condition)
        {
            bool negate = false;
            string word = FirstWord(condition);
            if (word.ToLower() == "not")
            {
                negate = true;
                condition = condition.Substring(word.Length).Trim();
                word = FirstWord(condition);
            }
            condition = condition.Substring(word.Length).Trim();
            string operand = FirstWord(condition);
            string command = condition.Substring(operand.Length).Trim();

            bool holds;
            if (word.ToLower() == "exist")
            {
                string path = Unquote(operand).Replace('\\', '/');
                holds = File.Exists(path) || Directory.Exists(path);
            }
            else if (word.ToLower() == "errorlevel")
            {
                holds = errorLevel >= int.Parse(operand);
            }
            else
            {
                Console.Error.WriteLine(word + " was unexpected at this time.");
                errorLevel = 1;
                return null;
            }

            if (holds != negate)
                return RunCommand(command);
            return null;
        }

        /// <summary>
        /// Starts the program the line names, with the rest of the line as its arguments, and
        /// waits for it; its exit code becomes the error level.
        /// </summary>
        static int? RunProgram(string line)
        {
            bool mergeErrors = false;
            // Only a trailing 2>&1 is read; other redirections and pipes stay in the arguments
            // passed to the program.
            if (line.EndsWith("2>&1"))
            {
                mergeErrors = true;
                line = line.Substring(0, line.Length - 4).TrimEnd();
            }
            line = line.Replace('\\', '/');
            string program = FirstWord(line);
            string arguments = line.Substring(program.Length).Trim();

            try
            {
                // A relative path is taken from the current folder, as cmd does.
                string file = Unquote(program);
                if (file.IndexOf('/') != -1)
                    file = Path.GetFullPath(file);
                ProcessStartInfo info = new ProcessStartInfo(file, arguments);
                info.UseShellExecute = false;
                info.RedirectStandardOutput = true;
                info.RedirectStandardError = true;
                using (Process process = Process.Start(info))
                {
                    TextWriter errors = mergeErrors ? Console.Out : Console.Error;
                    process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (Console.Out) Console.Out.WriteLine(e.Data); };
                    process.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (Console.Out) errors.WriteLine(e.Data); };
                    process.BeginOutputReadLine();
                    process.BeginErrorReadLine();
                    process.WaitForExit();
                    errorLevel = process.ExitCode;
                }
            }
            catch (Exception)
            {
                Console.Error.WriteLine("'" + program + "' is not recognized as an internal or external command,\r\noperable program or batch file.");
                errorLevel = 9009;
            }
            return null;
        }

        /// <summary>
        /// Replaces %%, %0..%9 and %NAME% as cmd does before running a line; an undefined name
        /// becomes empty.
        /// </summary>
        static string Expand(string line, string[] parameters)
        {
            StringBuilder result = new StringBuilder();
            int i = 0;
            while (i < line.Length)
            {
                char c = line[i];
                if (c != '%' || i + 1 >= line.Length)
                {
                    result.Append(c);
                    i++;
                }
                else if (line[i + 1] == '%')
                {
                    result.Append('%');
                    i += 2;
                }
                else if (char.IsDigit(line[i + 1]))
                {
                    result.Append(parameters[line[i + 1] - '0'] ?? "");
                    i += 2;
                }
                else
                {
                    // %* and the %~ forms are not expanded: with no later % they stay literal,
                    // otherwise the text up to that % is read as a variable name.
                    int end = line.IndexOf('%', i + 1);
                    if (end == -1)
                    {
                        result.Append(c);
                        i++;
                    }
                    else
                    {
                        result.Append(Environment.GetEnvironmentVariable(line.Substring(i + 1, end - i - 1)) ?? "");
                        i = end + 1;
                    }
                }
            }
            return result.ToString();
        }

        /// <summary>
        /// The first word of a line: up to the first blank outside quotes.
        /// </summary>
        static string FirstWord(string line)
        {
            bool quoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                if (line[i] == '"')
                    quoted = !quoted;
                else if (char.IsWhiteSpace(line[i]) && !quoted)
                    return line.Substring(0, i);
            }
            return line;
        }

        static string Unquote(string word)
        {
            return word.Trim('"');
        }
    }
}
