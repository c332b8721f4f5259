// Stand-in for the Windows Installer automation object (ProgID WindowsInstaller.Installer), which
// exists on Windows only. It opens an .msi read-only and answers a query of the form
//   SELECT `Column` FROM `Table` WHERE `Column` = 'value'
// from the table as Debian's msitools export it (`msiinfo export <msi> <table>`).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace WindowsInstaller.StandIn
{
    [ProgId("WindowsInstaller.Installer"), ComVisible(true)]
    public class InstallerStandIn : Installer
    {
        /// <summary>
        /// OpenMode is ignored and the database is only read; the Windows Installer object also
        /// opens databases for editing or creation through other modes.
        /// </summary>
        public Database OpenDatabase(string DatabasePath, object OpenMode)
        {
            if (!File.Exists(DatabasePath))
                throw new FileNotFoundException("No installer database", DatabasePath);
            return new DatabaseStandIn(DatabasePath);
        }
    }

    public class DatabaseStandIn : Database
    {
        private static readonly Regex Query = new Regex(@"^SELECT `(\w+)` FROM `(\w+)` WHERE `(\w+)` = '([^']*)'$");
        private readonly string _path;

        public DatabaseStandIn(string path)
        {
            _path = path;
        }

        public View OpenView(string Sql)
        {
            // Only this one query shape is answered and anything else throws
            // NotSupportedException; the Windows Installer's SQL also accepts several columns,
            // joins and ORDER BY.
            Match query = Query.Match(Sql.Trim());
            if (!query.Success)
                throw new NotSupportedException("Query not supported: " + Sql);
            List<string[]> rows = ExportTable(query.Groups[2].Value);
            int column = Array.IndexOf(rows[0], query.Groups[1].Value);
            int where = Array.IndexOf(rows[0], query.Groups[3].Value);
            if (column < 0 || where < 0)
                throw new ArgumentException("Unknown column in: " + Sql);
            // The export's first three lines are the column names, types and keys.
            return new ViewStandIn(rows.Skip(3).Where(row => row[where] == query.Groups[4].Value)
                .Select(row => new RecordStandIn(row[column])));
        }

        private List<string[]> ExportTable(string table)
        {
            var start = new ProcessStartInfo("msiinfo")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            start.Arguments = "export \"" + _path + "\" " + table;
            using (Process process = Process.Start(start))
            {
                string output = process.StandardOutput.ReadToEnd();
                string error = process.StandardError.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0)
                    throw new IOException("msiinfo export failed: " + error);
                return output.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(line => line.Split('\t')).ToList();
            }
        }
    }

    public class ViewStandIn : View
    {
        private readonly Queue<Record> _records;

        public ViewStandIn(IEnumerable<Record> records)
        {
            _records = new Queue<Record>(records);
        }

        /// <summary>
        /// Execute does nothing and Params is ignored, because the rows were picked when the view
        /// was opened; the Windows Installer runs the query here and fills ? markers from Params.
        /// </summary>
        public void Execute(Record Params = null)
        {
        }

        public Record Fetch() => _records.Count > 0 ? _records.Dequeue() : null;

        public void Close()
        {
        }
    }

    public class RecordStandIn : Record
    {
        private readonly string[] _fields;

        public RecordStandIn(params string[] fields)
        {
            _fields = fields;
        }

        public string this[int Field]
        {
            get => _fields[Field - 1];
            set => _fields[Field - 1] = value;
        }
    }
}
