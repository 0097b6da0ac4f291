// Stand-in for the platform utility library's file-system path type (the library cannot be had here).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace JetBrains.Util
{
  /// <summary>
  /// An absolute, normalized path; Empty stands for "no path". Compared case-insensitively only on Windows.
  /// </summary>
  public sealed class FileSystemPath : IEquatable<FileSystemPath>
  {
    private static readonly StringComparison ourComparison =
      OperatingSystem.IsWindows() ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;

    public static readonly FileSystemPath Empty = new FileSystemPath(string.Empty);

    private FileSystemPath(string fullPath)
    {
      FullPath = fullPath;
    }

    public string FullPath { get; }

    public bool IsEmpty => FullPath.Length == 0;

    public string Name => IsEmpty ? string.Empty : Path.GetFileName(FullPath);

    /// <summary>
    /// The parent folder; Empty for a root or an empty path.
    /// </summary>
    public FileSystemPath Directory => IsEmpty ? Empty : TryParse(Path.GetDirectoryName(FullPath));

    public bool ExistsFile => !IsEmpty && File.Exists(FullPath);

    public bool ExistsDirectory => !IsEmpty && System.IO.Directory.Exists(FullPath);

    /// <summary>
    /// Makes the path absolute; an empty or blank text gives Empty, an invalid one throws.
    /// </summary>
    public static FileSystemPath Parse(string path)
    {
      if (path == null)
        throw new ArgumentNullException(nameof(path));
      if (string.IsNullOrWhiteSpace(path))
        return Empty;
      var full = Path.GetFullPath(path.Trim());
      var root = Path.GetPathRoot(full);
      // Trailing separators are dropped so that "a/b/" and "a/b" are the same path.
      if (full.Length > (root?.Length ?? 0))
        full = full.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
      return new FileSystemPath(full);
    }

    /// <summary>
    /// Like Parse, but gives Empty instead of throwing.
    /// </summary>
    public static FileSystemPath TryParse(string path)
    {
      try
      {
        return path == null ? Empty : Parse(path);
      }
      catch (Exception e) when (e is ArgumentException || e is NotSupportedException || e is PathTooLongException)
      {
        return Empty;
      }
    }

    public FileSystemPath Combine(string relativePath)
    {
      if (IsEmpty)
        throw new InvalidOperationException("Cannot combine an empty path with '" + relativePath + "'.");
      return Parse(Path.Combine(FullPath, relativePath));
    }

    public void CreateDirectory()
    {
      System.IO.Directory.CreateDirectory(FullPath);
    }

    public bool IsValidAndExistDirectory() => ExistsDirectory;

    public bool IsValidAndExistFile() => ExistsFile;

    public IEnumerable<FileSystemPath> GetChildDirectories() =>
      ExistsDirectory ? System.IO.Directory.GetDirectories(FullPath).Select(Parse).ToArray() : Array.Empty<FileSystemPath>();

    public IEnumerable<FileSystemPath> GetChildFiles() =>
      ExistsDirectory ? System.IO.Directory.GetFiles(FullPath).Select(Parse).ToArray() : Array.Empty<FileSystemPath>();

    public long GetFileLength() => new FileInfo(FullPath).Length;

    public bool Equals(FileSystemPath other) => other != null && string.Equals(FullPath, other.FullPath, ourComparison);

    public override bool Equals(object obj) => Equals(obj as FileSystemPath);

    public override int GetHashCode() => ourComparison == StringComparison.Ordinal
      ? FullPath.GetHashCode()
      : StringComparer.OrdinalIgnoreCase.GetHashCode(FullPath);

    public override string ToString() => FullPath;
  }
}
