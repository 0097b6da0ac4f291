/*
 * Builds the validation state for one snapshot. Two ValidationControllers are tied to the given
 * lifetime, and both carry a rule that reports a missing index file. Only the second one also asks
 * the recent-snapshots collection to refresh the snapshot when its validate signal fires. The
 * button-visibility and close flags are derived from the same index-exists provider and packed
 * into a SnapshotValidation.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Common.SnapshotManagement;
using JetBrains.Common.Util.DataPipes;
using JetBrains.dotTrace.Home.Presentation.Models;
using JetBrains.HabitatDetector;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Home.Presentation.Models;
using JetBrains.Profiler.Home.Presentation.Validation;
using JetBrains.Util;

namespace JetBrains.dotTrace.Home.Presentation.Validation
{
  public class DotTraceSnapshotValidationFactory : ISnapshotValidationFactory
  {
    private readonly IRecentSnapshotsCollection myRecentSnapshots;

    public DotTraceSnapshotValidationFactory([NotNull] IRecentSnapshotsCollection recentSnapshots)
    {
      myRecentSnapshots = recentSnapshots ?? throw new ArgumentNullException(nameof(recentSnapshots));
    }

    public SnapshotValidation CreateValidationForSnapshot(Lifetime lifetime, ISnapshotModel snapshot)
    {
      // The cast throws InvalidCastException for any snapshot model that is not a
      // DotTraceSnapshotModel.
      var dotTraceSnapshot = (DotTraceSnapshotModel)snapshot;
      var mainValidationController = new ValidationController(lifetime);

      var snapshotValidationController = new ValidationController(lifetime);
      // The subscription ends with the lifetime, so the refresh stops once the snapshot's
      // validation is torn down.
      snapshotValidationController.ValidateSignal.Subscribe(lifetime, () =>
      {
        myRecentSnapshots.RefreshSnapshot(dotTraceSnapshot.Snapshot);
      });
      // snapshotIsEmpty wraps IsIndexFileExists; the Invert calls below make each rule yield the
      // error text only while the index file is absent.
      var snapshotIsEmpty = dotTraceSnapshot.Snapshot.IsIndexFileExists.ToDataProvider();
      var emptySnapshotErrorText =
        $"The snapshot file '{dotTraceSnapshot.IndexFile.FullPath}' does not exist.";
      snapshotValidationController.RegisterDataControllerRule("this",
          snapshotIsEmpty.Invert().IfTrue(emptySnapshotErrorText).ElseDefault());
      mainValidationController
        .RegisterDataControllerRule("this",
          snapshotIsEmpty.Invert().IfTrue(emptySnapshotErrorText).ElseDefault());
      var showAnalyzeButton = snapshotIsEmpty;
      // Open is hidden for timeline snapshots and on any non-Windows runtime; otherwise it follows
      // the index file's existence, e.g. a sampling snapshot on Windows with its index present
      // shows Open.
      var showOpenButton = dotTraceSnapshot.Snapshot.IsTimeline() || PlatformUtil.RuntimePlatform != JetPlatform.Windows
        ? false.AsDataProvider()
        : snapshotIsEmpty;
      var showTimelineButtons = snapshotIsEmpty;
      // The close button is always shown, but closing is allowed only while the index file exists.
      var showCloseButton = DataProviders.True;
      var allowClose = snapshotIsEmpty;
      return new SnapshotValidation(mainValidationController, snapshotValidationController, showAnalyzeButton,
        showOpenButton, showTimelineButtons, showCloseButton, allowClose);
    }
  }
}
