/*
 * Runs the Open Snapshot entry, menu item 5, against a scripted file dialog and an
 * OpenSnapshotUtil that writes to a StringWriter. It compares the written text for four answers:
 * an existing snapshot, a path with no file, a cancelled dialog and "\0". It also checks the file
 * filters the dialog was given.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Common.Util.Shell.Viewers;
using JetBrains.dotTrace.Home.Presentation.ViewModels;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Home.Presentation.Common.Controls.Dialogs;
using JetBrains.Profiler.Home.Presentation.Models;
using Xunit;

namespace JetBrains.dotTrace.Home.Presentation.Tests
{
  public class OpenSnapshotTests
  {
    // An open-file dialog that answers with a fixed path (null: cancelled) and keeps the options it was shown with.
    private class AnsweringDialog : IDialogService
    {
      /// <summary>
      /// Returned from every ShowOpenFileDialog call; null stands for a cancelled dialog.
      /// </summary>
      private readonly string myAnswer;

      public AnsweringDialog(string answer) => myAnswer = answer;

      public OpenFileDialogOptions Options { get; private set; }

      public Task<string> ShowOpenFileDialog(string initialDirectory, OpenFileDialogOptions options)
      {
        Options = options;
        return Task.FromResult(myAnswer);
      }

      /// <summary>
      /// Only the open-file dialog is expected here; the other members throw, so any other call
      /// surfaces as an exception.
      /// </summary>
      public Task<string> ShowOpenFolderDialog() => throw new NotSupportedException();
      public Task<DialogResult> ShowDialogAsync(Lifetime lifetime, string title, object content, string okText, string cancelText) =>
        throw new NotSupportedException();
      public Task<bool> ShowContentDialog<TContent>(TContent content, object owner, DialogOptions options) => throw new NotSupportedException();
      public Task<bool> ShowAsync<TContent>(TContent content) => throw new NotSupportedException();
    }

    [Theory]
    [InlineData("snapshot", "Opened snapshot 'snapshot' (Sampling, None) from '{0}' in the viewer (AbOpenDialog).")]
    [InlineData("missing", "Cannot open snapshot '{0}': The file does not exist.")]
    [InlineData(null, "")]
    [InlineData("\0", "")]
    public void OpenSnapshotOpensTheChosenFileOrShowsItsError(string answer, string expected)
    {
      using var home = new Home();
      var folder = Records.Folder(home);
      Records.Write(folder, "snapshot", "Sampling");
      // Null and "\0" go to the dialog unchanged; any other answer becomes folder/answer.dtp, so
      // "missing" names a file that was never written.
      var path = string.IsNullOrEmpty(answer) || answer == "\0" ? answer : Path.Combine(folder, answer + ".dtp");
      var dialog = new AnsweringDialog(path);
      var viewer = new StringWriter();
      home.Builder.TreatOverride<IDialogService>().AsInstance(dialog);
      home.Builder.TreatOverride<OpenSnapshotUtil>().AsInstance(new OpenSnapshotUtil(viewer));
      var item = (OpenSnapshotVm) home.Get<MenuModel>().MenuItems[5];
      item.Command.Execute(null);
      // {0} is filled with the chosen path; for null and "\0" both the expected text and the
      // output are empty.
      Assert.Equal(string.Format(expected, path), viewer.ToString().Trim());
      // The filters are checked in all four cases, so the dialog must have been shown even when
      // the answer was cancelled or invalid.
      Assert.Equal(new[] { "Snapshots *.dtp", "All Files *" },
        dialog.Options.Filters.Select(f => f.Name + " " + string.Join(";", f.Extensions)));
    }
  }
}
