using System;
using System.Collections.Generic;
using System.Globalization;

namespace BraroLia.LANRIDORShop {
    /// <summary>
    /// A sheet saved as comma separated text: a header line, then one row per line, its name in
    /// the first cell. Empty cells at a row's end are left out.
    /// </summary>
    public class SheetTable<T> {
        public List<string> rowNames = new List<string>();
        private readonly Dictionary<string, List<T>> rows = new Dictionary<string, List<T>>();

        public SheetTable(string text) {
            string[] lines = text.Split('\n');
            for (int i = 1; i < lines.Length; i++) {
                string[] cells = lines[i].Trim().Split(',');
                if (cells[0] == "") {
                    continue;
                }
                List<T> row = new List<T>();
                for (int c = 1; c < cells.Length && cells[c] != ""; c++) {
                    row.Add((T)Convert.ChangeType(cells[c], typeof(T), CultureInfo.InvariantCulture));
                }
                rowNames.Add(cells[0]);
                rows.Add(cells[0], row);
            }
        }

        public List<T> GetRow(string name) {
            return rows[name];
        }
    }
}
