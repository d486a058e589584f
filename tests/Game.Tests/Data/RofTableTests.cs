/*
 * Compares every table registered on RofManagerConfig with its shipped .tsv source, and checks the
 * links between crops, stages and growth options. Tables collects each property that carries
 * ROFPathAttribute, so a new table is tested without changes here. The theory then reaches that
 * table's rows, RowNum and GetDataByID through reflection.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using Framework.common;
using UnityEngine;
using Xunit;

namespace Game.Tests.Data
{
    public class RofTableTests : EngineTest
    {
        public static TheoryData<string> Tables()
        {
            var data = new TheoryData<string>();
            foreach (var p in typeof(RofManagerConfig).GetProperties().Where(p => p.GetCustomAttribute<ROFPathAttribute>() != null))
                data.Add(p.Name);
            return data;
        }

        /// <summary>Every registered table reads the shipped .bytes back to the cells of its .tsv, and an unknown id gives null.</summary>
        [Theory]
        [MemberData(nameof(Tables))]
        public void TableLoadsTheShippedRows(string property)
        {
            var prop = typeof(RofManagerConfig).GetProperty(property);
            var table = prop.GetValue(RofManagerConfig.Instance);
            var name = prop.GetCustomAttribute<ROFPathAttribute>().Name;
            // Blank lines are dropped before counting, so a trailing newline adds no row. The
            // first remaining line is the header.
            var lines = File.ReadAllLines(Path.Combine(Application.dataPath, "GameRes/Rof", name + ".tsv")).Where(l => l.Length > 0).ToArray();
            // A header cell may carry a suffix after a colon. Only the part before it is used as
            // the property name on each row.
            var header = lines[0].Split('\t').Select(h => h.Split(':')[0]).ToArray();
            var rows = (IList)table.GetType().GetMethod("GetAllRow").Invoke(table, null);
            Assert.Equal(lines.Length - 1, rows.Count);
            Assert.Equal(rows.Count, (int)table.GetType().GetProperty("RowNum").GetValue(table));
            for (int i = 0; i < rows.Count; i++)
            {
                var cells = lines[i + 1].Split('\t');
                for (int c = 0; c < header.Length; c++)
                    Assert.Equal(cells[c], Convert.ToString(rows[i].GetType().GetProperty(header[c]).GetValue(rows[i])));
                var id = (int)rows[i].GetType().GetProperty("ID").GetValue(rows[i]);
                // Assert.Same requires the id lookup to return the stored row object itself, not
                // an equal copy.
                Assert.Same(rows[i], table.GetType().GetMethod("GetDataByID").Invoke(table, new object[] { id }));
            }
            Assert.Null(table.GetType().GetMethod("GetDataByID").Invoke(table, new object[] { 99999 }));
        }

        /// <summary>Each crop has its StageCount of stage rows, and a factor column lists one number for each option of its type.</summary>
        [Fact]
        public void StagesFitTheCropsAndTheOptions()
        {
            var rof = RofManagerConfig.Instance;
            Assert.Equal(0, rof.RofCropsTable.GetDataByID(0).UnlockCost);
            foreach (var crop in rof.RofCropsTable.GetAllRow())
                Assert.Equal(crop.StageCount, rof.RofGrowthStagesTable.GetAllRow().Count(s => s.CropID == crop.ID));
            // These names follow the order of the columns array below, one per option type. An
            // option row counts only if its Type matches the name exactly.
            string[] types = { "光照", "温度", "湿度", "引力", "营养液", "辐照", "氧气" };
            foreach (var stage in rof.RofGrowthStagesTable.GetAllRow())
            {
                string[] columns = { stage.Light, stage.Temperature, stage.Humidity, stage.Gravity, stage.Nutruent, stage.Radiation, stage.Oxygen };
                for (int i = 0; i < types.Length; i++)
                {
                    // The literal text "null" marks a type the stage does not offer. Otherwise the
                    // column's comma-separated count must equal the number of option rows of that
                    // type; for example, "3,1,2" needs three.
                    if (columns[i] != "null")
                        Assert.Equal(rof.RofGrowthOptionsTable.GetAllRow().Count(o => o.Type == types[i]), columns[i].Split(',').Length);
                }
            }
        }
    }
}
