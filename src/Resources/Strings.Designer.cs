using JetBrains.Annotations;
using JetBrains.Application.I18n;
using JetBrains.DataFlow;
using JetBrains.Util;
using JetBrains.Util.Logging;
using System;
using System.Diagnostics;

namespace JetBrains.dotTrace.Home.Presentation.Resources {
  /// <summary>
  ///   A strongly-typed resource class, for looking up localized strings, etc.
  /// </summary>
  [DebuggerNonUserCode]
  public static class Strings  {
    
    private static readonly ILogger ourLog = JetBrains.Util.Logging.Logger.GetLogger("JetBrains.dotTrace.Home.Presentation.Resources.Strings");
    private static Lazy<JetResourceManager> ourResourceManager = null;
    
    static Strings() {
      CultureContextComponent.Instance.Change.Advise(JetBrains.Lifetimes.Lifetime.Eternal, args =>
      {
        var cultureContext = args.HasNew ? args.New : null;
        if (cultureContext != null)
          ourResourceManager = new Lazy<JetResourceManager>(() => cultureContext.CreateResourceManager("JetBrains.dotTrace.Home.Presentation.Resources.Strings", typeof (Strings).Assembly));
        else
          ourResourceManager = null;
      });
    }
    
    /// <summary>
    ///   Returns the cached ResourceManager instance used by this class.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    public static JetResourceManager ResourceManager {
      get {
        var instance = ourResourceManager;
        if (instance == null)
          return ErrorJetResourceManager.Instance;
        return instance.Value;
      }
    }
    
    public static string Choice(string format, params object[] args)
    {
      var formatter = ResourceManager.ChoiceFormatter;
      if (formatter == null) return "???";
      return string.Format(formatter, format, args);
    }
    
    public static string CollectDebugOutputSettingDescription {
      get {
        return ResourceManager.GetString("CollectDebugOutputSettingDescription", null);
      }
    }
    
    public static string CollectNativeAllocationsSettingDescription {
      get {
        return ResourceManager.GetString("CollectNativeAllocationsSettingDescription", null);
      }
    }
    
    public static string CollectProfilingDataFromStartSettingDescription {
      get {
        return ResourceManager.GetString("CollectProfilingDataFromStartSettingDescription", null);
      }
    }
    
    public static string CollectTPLEventsSettingDescription {
      get {
        return ResourceManager.GetString("CollectTPLEventsSettingDescription", null);
      }
    }
    
    public static string EnableInliningSettingDescription {
      get {
        return ResourceManager.GetString("EnableInliningSettingDescription", null);
      }
    }
    
    public static string UseStackWalkSyncOnWindowsSettingDescription {
      get {
        return ResourceManager.GetString("UseStackWalkSyncOnWindowsSettingDescription", null);
      }
    }
    
    public static string EnableNativeProfilingSettingDescription {
      get {
        return ResourceManager.GetString("EnableNativeProfilingSettingDescription", null);
      }
    }
    
    public static string HighAccuracySettingDescription {
      get {
        return ResourceManager.GetString("HighAccuracySettingDescription", null);
      }
    }
    
    public static string MonoTimelineUiStateSettingDescription {
      get {
        return ResourceManager.GetString("MonoTimelineUiStateSettingDescription", null);
      }
    }
    
    public static string NetLineByLineUiStateSettingDescription {
      get {
        return ResourceManager.GetString("NetLineByLineUiStateSettingDescription", null);
      }
    }
    
    public static string NetSamplingUiStateSettingDescription {
      get {
        return ResourceManager.GetString("NetSamplingUiStateSettingDescription", null);
      }
    }
    
    public static string NetTimelineUiStateSettingDescription {
      get {
        return ResourceManager.GetString("NetTimelineUiStateSettingDescription", null);
      }
    }
    
    public static string NetTracingUiStateSettingDescription {
      get {
        return ResourceManager.GetString("NetTracingUiStateSettingDescription", null);
      }
    }
    
    public static string SelectedMeterKindSettingDescription {
      get {
        return ResourceManager.GetString("SelectedMeterKindSettingDescription", null);
      }
    }
    
    public static string DotTraceHomeSettingsKeyDescription {
      get {
        return ResourceManager.GetString("DotTraceHomeSettingsKeyDescription", null);
      }
    }
    
    public static string SelectedEntryPointDescription {
      get {
        return ResourceManager.GetString("SelectedEntryPointDescription", null);
      }
    }
    
    public static string SelectedProfilingTypeSettingDescription {
      get {
        return ResourceManager.GetString("SelectedProfilingTypeSettingDescription", null);
      }
    }
    
    public static string DotTraceProfilingUiStateSettingsKey_KeyDescription {
      get {
        return ResourceManager.GetString("DotTraceProfilingUiStateSettingsKey_KeyDescription", null);
      }
    }
    
    public static string SnapshotSize_Column_Title {
      get {
        return ResourceManager.GetString("SnapshotSize_Column_Title", null);
      }
    }
    
    public static string LastAccessDate_Column_Title {
      get {
        return ResourceManager.GetString("LastAccessDate_Column_Title", null);
      }
    }
    
    public static string Name_Column_Title {
      get {
        return ResourceManager.GetString("Name_Column_Title", null);
      }
    }
    
    public static string Duration_Column_Title {
      get {
        return ResourceManager.GetString("Duration_Column_Title", null);
      }
    }
    
    public static string CreationDate_Column_Title {
      get {
        return ResourceManager.GetString("CreationDate_Column_Title", null);
      }
    }
    
    public static string EmptySnapshotListDescription {
      get {
        return ResourceManager.GetString("EmptySnapshotListDescription", null);
      }
    }
    
    public static string TimelineWinDescription {
      get {
        return ResourceManager.GetString("TimelineWinDescription", null);
      }
    }
    
    public static string TimelineUnixDescription {
      get {
        return ResourceManager.GetString("TimelineUnixDescription", null);
      }
    }
    
    public static string SamplingWinDescription {
      get {
        return ResourceManager.GetString("SamplingWinDescription", null);
      }
    }
    
    public static string TracingWinDescription {
      get {
        return ResourceManager.GetString("TracingWinDescription", null);
      }
    }
    
    public static string LineByLineWinDescription {
      get {
        return ResourceManager.GetString("LineByLineWinDescription", null);
      }
    }
    
    public static string LiteSnapshotViewModelFactory_ProfileType_Sampling {
      get {
        return ResourceManager.GetString("LiteSnapshotViewModelFactory_ProfileType_Sampling", null);
      }
    }
    
    public static string LiteSnapshotViewModelFactory_ProfileType_Tracing {
      get {
        return ResourceManager.GetString("LiteSnapshotViewModelFactory_ProfileType_Tracing", null);
      }
    }
    
    public static string LiteSnapshotViewModelFactory_ProfileType_Line_by_Line {
      get {
        return ResourceManager.GetString("LiteSnapshotViewModelFactory_ProfileType_Line_by_Line", null);
      }
    }
    
    public static string LiteSnapshotViewModelFactory_ProfileType_Timeline {
      get {
        return ResourceManager.GetString("LiteSnapshotViewModelFactory_ProfileType_Timeline", null);
      }
    }
    
    public static string LiteSnapshotViewModelFactory_ProfileType_Monitoring {
      get {
        return ResourceManager.GetString("LiteSnapshotViewModelFactory_ProfileType_Monitoring", null);
      }
    }
    
    public static string SamplingRateSettingDescription {
      get {
        return ResourceManager.GetString("SamplingRateSettingDescription", null);
      }
    }
    
    public static string SampleAllocationsInSettingDescription {
      get {
        return ResourceManager.GetString("SampleAllocationsInSettingDescription", null);
      }
    }
    
    public static string CollectUnreleasedAllocationsSettingDescription {
      get {
        return ResourceManager.GetString("CollectUnreleasedAllocationsSettingDescription", null);
      }
    }
    
    public static string IsSampleAllocationsInSettingDescription {
      get {
        return ResourceManager.GetString("IsSampleAllocationsInSettingDescription", null);
      }
    }
    
    public static string ConfigurationTree_DisableReason_Attach_Tracing {
      get {
        return ResourceManager.GetString("ConfigurationTree_DisableReason_Attach_Tracing", null);
      }
    }
    
    public static string ConfigurationTree_DisableReason_Attach_LineByLine {
      get {
        return ResourceManager.GetString("ConfigurationTree_DisableReason_Attach_LineByLine", null);
      }
    }
    
    public static string ConfigurationTree_DisableReason_Mono {
      get {
        return ResourceManager.GetString("ConfigurationTree_DisableReason_Mono", null);
      }
    }
    
    public static string ConfigurationTree_DisableReason_MonoVm {
      get {
        return ResourceManager.GetString("ConfigurationTree_DisableReason_MonoVm", null);
      }
    }
    
    public static string ConfigurationTree_DisableReason_MonoVm_Sampling {
      get {
        return ResourceManager.GetString("ConfigurationTree_DisableReason_MonoVm_Sampling", null);
      }
    }
    
    public static string ConfigurationTree_DisableReason_Maui {
      get {
        return ResourceManager.GetString("ConfigurationTree_DisableReason_Maui", null);
      }
    }
    
    public static string ConfigurationTree_DisableReason_Native_Attach_Sampling {
      get {
        return ResourceManager.GetString("ConfigurationTree_DisableReason_Native_Attach_Sampling", null);
      }
    }
    
    public static string EntryPoint_Footer_Header {
      get {
        return ResourceManager.GetString("EntryPoint_Footer_Header", null);
      }
    }
    
    public static string EntryPoint_Footer_Button_Content {
      get {
        return ResourceManager.GetString("EntryPoint_Footer_Button_Content", null);
      }
    }
    
    public static string EntryPoint_Change_Header {
      get {
        return ResourceManager.GetString("EntryPoint_Change_Header", null);
      }
    }
    
    public static string EntryPoint_Change_Description {
      get {
        return ResourceManager.GetString("EntryPoint_Change_Description", null);
      }
    }
    
    public static string EntryPoint_General_Footer_Header {
      get {
        return ResourceManager.GetString("EntryPoint_General_Footer_Header", null);
      }
    }
    
    public static string EntryPoint_Unity_Footer_Header {
      get {
        return ResourceManager.GetString("EntryPoint_Unity_Footer_Header", null);
      }
    }
    
    public static string EntryPoint_Unreal_Footer_Header {
      get {
        return ResourceManager.GetString("EntryPoint_Unreal_Footer_Header", null);
      }
    }
    
    public static string EntryPoint_General_Item_Header {
      get {
        return ResourceManager.GetString("EntryPoint_General_Item_Header", null);
      }
    }
    
    public static string EntryPoint_Unity_Item_Header {
      get {
        return ResourceManager.GetString("EntryPoint_Unity_Item_Header", null);
      }
    }
    
    public static string EntryPoint_Unreal_Item_Header {
      get {
        return ResourceManager.GetString("EntryPoint_Unreal_Item_Header", null);
      }
    }
    
    public static string EntryPoint_General_Item_Description {
      get {
        return ResourceManager.GetString("EntryPoint_General_Item_Description", null);
      }
    }
    
    public static string EntryPoint_Unity_Item_Description {
      get {
        return ResourceManager.GetString("EntryPoint_Unity_Item_Description", null);
      }
    }
    
    public static string EntryPoint_Unreal_Item_Description {
      get {
        return ResourceManager.GetString("EntryPoint_Unreal_Item_Description", null);
      }
    }
    
    public static string SymbolPathsTitle {
      get {
        return ResourceManager.GetString("SymbolPathsTitle", null);
      }
    }
    
    public static string OkButton {
      get {
        return ResourceManager.GetString("OkButton", null);
      }
    }
    
    public static string CancelButton {
      get {
        return ResourceManager.GetString("CancelButton", null);
      }
    }
  }
}
