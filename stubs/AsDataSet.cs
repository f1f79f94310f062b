// Stand-in for ExcelDataReader.DataSet (the package that is not served here), from its caller (ExcelManager):
// AsDataSet() reads an IExcelDataReader (ExcelDataReader 3.6.0) into a DataSet, one DataTable per sheet named after
// the sheet, no header row, as many columns as the widest row, empty cells DBNull.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

namespace ExcelDataReader
{
    public static class ExcelDataReaderExtensions
    {
        // ExcelDataReader asks for code page 1252 when it opens a reader; Unity's runtime has it, .NET needs it registered.
#pragma warning disable CA2255 // this assembly stands in for the runtime too
        [ModuleInitializer]
        internal static void RegisterCodePages() => Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

        public static DataSet AsDataSet(this IExcelDataReader reader)
        {
            var dataSet = new DataSet();
            do
            {
                var rows = new List<object[]>();
                while (reader.Read())
                {
                    var row = new object[reader.FieldCount];
                    for (int i = 0; i < row.Length; i++) row[i] = reader.GetValue(i) ?? DBNull.Value;
                    rows.Add(row);
                }
                var table = new DataTable(reader.Name);
                for (int i = 0, width = rows.Count == 0 ? 0 : rows.Max(r => r.Length); i < width; i++)
                    table.Columns.Add("Column" + i, typeof(object));
                foreach (var row in rows) table.Rows.Add(row);
                dataSet.Tables.Add(table);
            } while (reader.NextResult());
            return dataSet;
        }
    }
}
