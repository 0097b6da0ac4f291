/*
 * Turns a live recent snapshot into a row of the lite snapshot list. Name, last access date and
 * size are published as data providers tied to the item lifetime, so those cells follow later
 * changes. Start time, duration and profiling type are read once at build time. The profiling type
 * selects an icon and tooltip text, shown as a 16-pixel icon.
 */
using System;
using JetBrains.Annotations;
using JetBrains.UI.Icons;
using JetBrains.Common.SnapshotManagement;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Common.Util.Shell.IconExtractor;
using JetBrains.Common.Util.ViewModel.Helpers;
using JetBrains.Profiler.Home.Presentation.Services;
using JetBrains.dotTrace.Home.Presentation.Resources;
using JetBrains.dotTrace.Home.Presentation.Models;
using JetBrains.dotTrace.Home.Presentation.Models.ProfilingTypes;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Home.Presentation.ViewModels;
using JetBrains.Profiler.Resources;
using JetBrains.Util;
using static JetBrains.Common.Util.ViewModel.Helpers.CommonViewModelHelpers;

namespace JetBrains.dotTrace.Home.Presentation.ViewModels.Lite
{
  public class LiteSnapshotViewModelFactory : IViewModelFactory<ILiveRecentSnapshot, DotTraceLiteRecentSnapshotViewModel>
  {
    [NotNull] private readonly IAsyncAppIconExtractor myIconExtractor;
    private readonly Lifetime myLifetime;

    public LiteSnapshotViewModelFactory(Lifetime lifetime, [NotNull] IAsyncAppIconExtractor iconExtractor)
    {
      myLifetime = lifetime;
      myIconExtractor = iconExtractor ?? throw new ArgumentNullException("iconExtractor");
    }

    public DotTraceLiteRecentSnapshotViewModel BuildViewModel(Lifetime lt, ILiveRecentSnapshot model)
    {
      var itemVm = new SnapshotWithIconViewModel(
        ((IRecentSnapshot) model).Name.ToDataProvider().PublishAndActivate(lt),
        myIconExtractor.GetAppIcon(myLifetime, model).Publish()
      );
      var isTempVm = ((IRecentSnapshot) model).IsTemporary.ToDataProvider().Publish();

      // Despite the names, createDateVm follows LastAccessDate, while createDateVmOnInit holds the
      // start time converted once.
      var createDateVmOnInit = ((IRecentSnapshot) model).StartTimeUtc.ToHumanReadable();
      var createDateVm = ((IRecentSnapshot) model).LastAccessDate.ToDataProvider()
        .Transform(date => date.ToHumanReadable()).PublishAndActivate(lt);

      // End minus start, computed once. For example, a start of 10:00:00 and an end of 10:01:30
      // give a 90-second span.
      var durationVm = ToHumanReadable(((IRecentSnapshot) model).EndTimeUtc - ((IRecentSnapshot) model).StartTimeUtc);
      // A size of 0 maps to null instead of a formatted size, so a snapshot with no known size
      // gets no size text.
      var sizeVm = model.Size.ToDataProvider().Transform(size => size == 0 ? null : size.ToHumanReadableSize())
        .PublishAndActivate(lt);

      // A snapshot with no profiling type gets no icon and empty text. Timeline and Monitoring
      // share the timeline icon but have separate texts. Any other type throws.
      IconId icon;
      string description;
      (icon, description) = model.GetProfilingType() switch
        {
          null => (null, ""),
          ProfileType.Sampling => (DotProfilerThemedIcons.ProfileSampling.Id, Strings.LiteSnapshotViewModelFactory_ProfileType_Sampling),
          ProfileType.Tracing => (DotProfilerThemedIcons.ProfileTracing.Id, Strings.LiteSnapshotViewModelFactory_ProfileType_Tracing),
          ProfileType.LineByLine => (DotProfilerThemedIcons.ProfileLineByLine.Id, Strings.LiteSnapshotViewModelFactory_ProfileType_Line_by_Line),
          ProfileType.Timeline => (DotProfilerThemedIcons.ProfileTimeline.Id, Strings.LiteSnapshotViewModelFactory_ProfileType_Timeline),
          ProfileType.Monitoring => (DotProfilerThemedIcons.ProfileTimeline.Id, Strings.LiteSnapshotViewModelFactory_ProfileType_Monitoring),
          _ => throw new ArgumentOutOfRangeException()
        };

      var shortTypeDescription = ToFixedSizeIconWithTooltip(icon, description, 16);

      return new DotTraceLiteRecentSnapshotViewModel(itemVm,
        isTempVm, createDateVm, shortTypeDescription, durationVm,
        createDateVmOnInit, sizeVm, model.IndexFilePath);
    }
  }
}
