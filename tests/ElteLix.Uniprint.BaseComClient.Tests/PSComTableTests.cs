using System;
using System.Data;
using ElteLix.Com;
using Xunit;

namespace ElteLix.Uniprint.BaseComClient.Tests
{
    public class PSComTableTests
    {
        [Fact]
        public void TableEncodedInAPacket_ReadsBackWithItsTypesAndNulls()
        {
            PSComEncodePacket packet = new PSComEncodePacket("TABLE");
            PSComTable table = new PSComTable(packet, 4);
            table.AddColumn("id", PSComValue.EType.kInteger32);
            table.AddColumn("name", PSComValue.EType.kString);
            table.AddColumn("level", PSComValue.EType.kInteger8);
            table.AddColumn("created", PSComValue.EType.kDateTime);
            table.Start();
            DateTime created = new DateTime(2024, 2, 29, 13, 45, 10);
            table.EncodeInteger32(7, false);
            table.EncodeString("Ünïcode", false);
            table.EncodeInteger8(-3, false);
            packet.EncodeDateTime(created, false);
            table.AddRow();
            table.EncodeInteger32(8, false);
            table.EncodeNull(PSComValue.EType.kString);
            table.EncodeInteger8(5, false);
            table.EncodeNull(PSComValue.EType.kDateTime);
            table.AddRow();
            table.End();

            PSComDecodePacket received = new PSComDecodePacket(packet.GetBytes());
            Assert.Equal("TABLE", received.VerbName);
            Assert.Equal(packet.MessageId, received.MessageId);
            DataTable result = received.NextTable();

            Assert.Equal(typeof(sbyte), result.Columns["level"].DataType);
            Assert.Equal(2, result.Rows.Count);
            Assert.Equal(new object[] { 7, "Ünïcode", (sbyte)-3, created }, result.Rows[0].ItemArray);
            Assert.Equal(new object[] { 8, DBNull.Value, (sbyte)5, DBNull.Value }, result.Rows[1].ItemArray);
        }

        [Fact]
        public void DecodedTable_ReadAsADataReader_GivesPlainValuesAndClosesOnce()
        {
            PSComEncodePacket packet = new PSComEncodePacket("TABLE");
            PSComTable table = new PSComTable(packet, 3);
            table.AddColumn("id", PSComValue.EType.kInteger32);
            table.AddColumn("name", PSComValue.EType.kString);
            table.AddColumn("enabled", PSComValue.EType.kBoolean);
            table.Start();
            table.EncodeInteger32(7, false);
            table.EncodeString("Queue1", false);
            packet.EncodeBoolean(false, false);
            table.AddRow();
            table.End();

            IDataReader reader = new PSComDecodePacket(packet.GetBytes()).NextTable();
            Assert.False(reader.IsClosed);
            Assert.True(reader.Read());
            object[] values = new object[3];
            Assert.Equal(3, reader.GetValues(values));
            Assert.Equal(new object[] { 7, "Queue1", false }, values);
            Assert.False(reader.GetBoolean(2));
            reader.Close();
            Assert.True(reader.IsClosed);
        }
    }
}
