// Row classes parsed from the tables' text lines.
using System;
using FenriNex;
using Xunit;

namespace Game.Tests
{
    public class DataRowTests
    {
        [Fact]
        public void WeaponRowParsesItsColumnsAndRefusesANonNumberLevel()
        {
            var row = new DRWeapen();
            // The columns are tab-separated. The empty first column and the note column are
            // skipped; 3, knife2, weapon2, 3, 7 and 200 fill Id through LvUpCost in that order.
            Assert.True(row.ParseDataRow("\t3\tnote\tknife2\tweapon2\t3\t7\t200", null));
            Assert.Equal(3, row.Id);
            Assert.Equal("knife2", row.ShowWeaponAssetName);
            Assert.Equal("weapon2", row.AssetName);
            Assert.Equal(3, row.Level);
            Assert.Equal(7, row.Attack);
            Assert.Equal(200, row.LvUpCost);
            // Level is parsed as an integer, so three throws FormatException rather than the parse
            // returning false.
            Assert.Throws<FormatException>(() => new DRWeapen().ParseDataRow("\t3\tnote\tknife2\tweapon2\tthree\t7\t200", null));
        }
    }
}
