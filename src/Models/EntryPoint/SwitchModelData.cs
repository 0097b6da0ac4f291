/*
 * Display data for switching to one entry point: an optional white icon, a grey icon, an access
 * key and three texts.
 */
using JetBrains.UI.Icons;

namespace JetBrains.dotTrace.Home.Presentation.Models.EntryPoint;

public record SwitchModelData(
  IconId? WhiteIcon,
  IconId GrayIcon,
  string AccessKey,
  string FooterHeader,
  string SelectItemHeader,
  string SelectItemDescription);
