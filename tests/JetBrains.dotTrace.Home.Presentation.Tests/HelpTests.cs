/*
 * Checks the Help entry, which is item 3 of the menu model. The usage-statistics toggle starts off
 * and the licence list starts empty. A value set in one Home is read back by a second Home over
 * the same folder, so the toggle must be written to disk. The feedback and bug-report commands run
 * both with and without an overriding feedback host, and the titles that host recorded are
 * compared.
 */
using System.Collections.Generic;
using JetBrains.Application.StdApplicationUI;
using JetBrains.Application.UI.Help.Feedback;
using JetBrains.dotTrace.Home.Presentation.ViewModels;
using JetBrains.Profiler.Home.Presentation.Models;
using Xunit;

namespace JetBrains.dotTrace.Home.Presentation.Tests
{
  public class HelpTests
  {
    /// <summary>
    /// Records the title of each Open call, in call order, instead of showing a window.
    /// </summary>
    private sealed class FeedbackHost : IFeedbackCenterHostFactory
    {
      public readonly List<string> Opened = new List<string>();

      public void Open(string title, string productName, IMainWindow owner, FeedbackPartsContainer parts) => Opened.Add(title);
    }

    [Fact]
    public void UsageStatisticsToggleIsStoredAndLicenceListIsEmpty()
    {
      string folder;
      using (var home = new Home())
      {
        folder = home.Folder;
        var help = (DotTraceAboutVm) home.Get<MenuModel>().MenuItems[3];
        Assert.False(help.EnableUsageStatistics.Value);
        Assert.Empty(help.LicensesPresentation.Value);
        help.EnableUsageStatistics.Value = true;
      }
      using (var home = new Home(folder))
        Assert.True(((DotTraceAboutVm) home.Get<MenuModel>().MenuItems[3]).EnableUsageStatistics.Value);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void FeedbackAndBugReportOpenOnlyWithFeedbackHost(bool withHost)
    {
      using var home = new Home();
      var host = new FeedbackHost();
      if (withHost)
        home.Builder.TreatOverride<IFeedbackCenterHostFactory>().AsInstance(host);
      var help = home.Get<DotTraceAboutVm>();
      help.SubmitFeedbackCommand.Execute(null);
      help.ReportBugCommand.Execute(null);
      Assert.Equal(withHost ? new[] { "Submit Feedback", "Report a Bug" } : new string[0], host.Opened);
    }
  }
}
