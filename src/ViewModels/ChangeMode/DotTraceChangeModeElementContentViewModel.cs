using JetBrains.UI.Icons;

namespace JetBrains.dotTrace.Home.Presentation.ViewModels.ChangeMode
{
  /// <summary>
  ///   Модель для элемента списка режимов запуска.
  /// </summary>
  public class DotTraceChangeModeElementContentViewModel
  {
    /// <summary>
    ///   Создать модель для элемента списка режимов запуска.
    /// </summary>
    /// <param name="iconId">Иконка режима для списка режимов.</param>
    /// <param name="modeName">Название режима для списка режимов.</param>
    /// <param name="modeDescription">Описание режима для списка режимов.</param>
    public DotTraceChangeModeElementContentViewModel(IconId iconId, string modeName, string modeDescription)
    {
      // Values are stored as given; null values are not rejected.
      IconId = iconId;
      ModeName = modeName;
      ModeDescription = modeDescription;
    }

    /// <summary>
    ///   Иконка режима запуска.
    /// </summary>
    public IconId IconId { get; }

    /// <summary>
    ///   Название режима запуска.
    /// </summary>
    public string ModeName { get; }

    /// <summary>
    ///   Описание режима запуска.
    /// </summary>
    public string ModeDescription { get; }
  }
}
