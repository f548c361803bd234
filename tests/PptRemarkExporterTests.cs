/*
 * Checks the two ways of writing slide notes to a text file. The add-in path works on the
 * presentation open in PowerPoint and writes one line per slide, whether or not it has notes. The
 * instance path reads a saved file by its path and skips slides without notes.
 */
using System.IO;
using LorbeTec.Utils;
using Microsoft.Office.Core;
using Xunit;

namespace LorbeTec.Tests
{
    public class PptRemarkExporterTests
    {
        [Fact]
        public void ExportCurrentRemarksWritesALinePerSlideToTheChosenFileElseToTextCsvBesideThePresentation()
        {
            // The second slide has no notes, which is where the two exporters differ.
            string file = Host.WritePptx("第一页备注", null, "third notes");
            string chosen = Path.GetTempFileName();
            // ExportCurrentRemarks takes only an output path, so the add-in must exist and the
            // file must be open with a window before it runs.
            new ThisAddIn(new Microsoft.Office.Interop.PowerPoint.Application());
            Globals.ThisAddIn.Application.Presentations.Open(file, MsoTriState.msoFalse, MsoTriState.msoFalse, MsoTriState.msoTrue);

            PptRemarkExporter.ExportCurrentRemarks("");
            PptRemarkExporter.ExportCurrentRemarks(chosen);

            Assert.Equal(new[] { "第一页备注", "", "third notes" }, File.ReadAllLines(Path.Combine(Path.GetDirectoryName(file), "text.csv")));
            Assert.Equal(new[] { "第一页备注", "", "third notes" }, File.ReadAllLines(chosen));
        }

        [Fact]
        public void ExportRemarksWritesOnlyTheSlidesThatHaveNotes()
        {
            string file = Host.WritePptx("第一页备注", null, "third notes");
            string output = Path.Combine(Path.GetDirectoryName(file), "notes.txt");

            new PptRemarkExporter().ExportRemarks(file, output);

            Assert.Equal(new[] { "第一页备注", "third notes" }, File.ReadAllLines(output));
        }
    }
}
