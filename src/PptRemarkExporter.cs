using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace LorbeTec.Utils
{
    /// <summary>
    /// Writes slide notes as plain text, one WriteLine per slide.
    /// </summary>
    public class PptRemarkExporter
    {
        #region Export


        // 导出当前页面中的备注
        public static void ExportCurrentRemarks(string outputFilePath)
        {
            Presentation currentPresentation = Globals.ThisAddIn.Application.ActivePresentation;

            // 存储每个幻灯片的备注
            List<string> remarks = new List<string>();

            // 遍历当前页面的每个幻灯片
            foreach (Slide currentSlide in currentPresentation.Slides)
            {
                // 检查当前幻灯片是否有备注页
                if (currentSlide.NotesPage != null && currentSlide.NotesPage.Shapes.Count > 1)
                {
                    // 检查备注页是否有文本
                    if (currentSlide.HasNotesPage == MsoTriState.msoTrue) 
                    {
                        // Reads the second shape on the notes page as the notes text. Multi-line
                        // notes span several output lines.
                        string remark = currentSlide.NotesPage.Shapes[2].TextFrame.TextRange.Text;
                        remarks.Add(remark);
                    }
                    else
                    {
                        // 如果该幻灯片没有备注页，则添加一个空字符串
                        remarks.Add(string.Empty);
                    }
                }
                else
                {
                    // 如果幻灯片没有备注页或备注页没有文本，则添加一个空字符串
                    remarks.Add(string.Empty);
                }
            }

            string path = currentPresentation.Path;
            // The chosen file, else text.csv. A file name without a folder goes into the
            // presentation's own folder, and any existing file of this name is overwritten.
            string title = string.IsNullOrEmpty(outputFilePath) ? "text.csv" : outputFilePath;

            using (StreamWriter sw = new StreamWriter(Path.Combine(path, title)))
            {
                foreach (string remark in remarks)
                {
                    sw.WriteLine(remark); // 输出每个幻灯片的备注
                }
            }
        }



        /// <summary>
        /// Exports the notes of all slides in a PowerPoint presentation to a specified file.
        /// </summary>
        /// <param name="pptFilePath">The file path of the PowerPoint presentation.</param>
        /// <param name="outputFilePath">The file path to export the notes to.</param>
        public void ExportRemarks(string pptFilePath, string outputFilePath)
        {
            // Start a new PowerPoint application instance
            Microsoft.Office.Interop.PowerPoint.Application powerPointApp = new Microsoft.Office.Interop.PowerPoint.Application();


            Presentation presentation = null;
            try
            {
                // Open the PowerPoint presentation
                presentation = powerPointApp.Presentations.Open(pptFilePath, MsoTriState.msoFalse, MsoTriState.msoFalse, MsoTriState.msoFalse);

                // Create a list to store the notes of each slide
                List<string> notesList = new List<string>();

                // Slides without notes add no line, so output lines do not line up with slide numbers.
                foreach (Slide slide in presentation.Slides)
                {
                    // Check if the slide has notes
                    if (slide.NotesPage != null && slide.NotesPage.Shapes.Count > 1)
                    {
                        string notes = slide.NotesPage.Shapes[2].TextFrame.TextRange.Text;
                        notesList.Add(notes);
                    }
                }

                // Write the notes to the output file
                using (StreamWriter writer = new StreamWriter(outputFilePath))
                {
                    foreach (string notes in notesList)
                    {
                        writer.WriteLine(notes);
                    }
                }
            }
            finally
            {
                // Close the presentation without saving changes, also after a failure
                if (presentation != null)
                    presentation.Close();

                // Quit the PowerPoint application
                powerPointApp.Quit();
            }


        }



        #endregion Export
    }
}
