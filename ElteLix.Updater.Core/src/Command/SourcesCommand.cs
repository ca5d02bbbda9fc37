/*
 * Carries out the sources subcommand. ExecuteCommand sends each request to one handler, and every
 * handler reads the current sources from the configuration's source provider, checks the options,
 * changes an in-memory list and writes the whole list back. When a check fails or no source
 * matches, the handler prints a message and returns, so nothing is saved. Names are always matched
 * ignoring case, and so are source locations in Add and Update. Enable and Disable share one
 * handler, which takes the flag value from the action.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NuGet;
using ElteLix.Updater.Core.Command.Options;

namespace ElteLix.Updater.Core.Command
{
  public class SourcesCommand : CommandExecutor<ISourcesCommandOptions>
  {
    /// <summary>
    /// An action not named in the switch matches no case and does nothing.
    /// </summary>
    protected override void ExecuteCommand(ISourcesCommandOptions options)
    {
      if (options == null) throw new ArgumentNullException("options");

      switch (options.Action)
      {
        case SourcesAction.List:
          List(options);
          break;
        case SourcesAction.Add:
          Add(options);
          break;
        case SourcesAction.Remove:
          Remove(options);
          break;
        case SourcesAction.Update:
          Update(options);
          break;
        case SourcesAction.Enable:
        case SourcesAction.Disable:
          EnableOrDisable(options);
          break;
      }
    }

    private static void List(ICommandOptions options)
    {
      // ToList reads the sources once, so Any and the indexed loop see the same snapshot.
      var sources = options.Configuration.SourceProvider.LoadPackageSources().ToList();
      if (!sources.Any())
      {
        Console.WriteLine("No sources regsitered.");
        return;
      }

      Console.WriteLine("Registered Sources:{0}", Environment.NewLine);
      // Numbering shown to the user starts at 1, so the first source prints as "1.".
      for (var i = 0; i < sources.Count; i++)
      {
        // Only Detailed verbosity gets the two-line layout; every other verbosity uses the compact
        // one.
        switch (options.Verbosity)
        {
          case CommandVerbosity.Detailed:
            DetailedPackageSource(i + 1, sources[i]);
            break;
          default:
            MinimalPackageSource(i + 1, sources[i]);
            break;
        }
      }
    }

    /// <summary>
    /// Prints one compact line: the index and a dot, left-aligned in six columns, then E or D for
    /// enabled or disabled, M if machine wide, O if official, a space and the source. For example,
    /// index 3 that is disabled and official prints "  3.    DO " followed by the source.
    /// </summary>
    private static void MinimalPackageSource(int index, PackageSource source)
    {
      Console.Write("  {0,-6}", string.Format("{0}.", index));
      Console.Write(source.IsEnabled ? 'E' : 'D');
      if (source.IsMachineWide)
      {
        Console.Write('M');
      }

      if (source.IsOfficial)
      {
        Console.Write('O');
      }

      Console.Write(' ');
      Console.WriteLine(source.Source);
    }

    /// <summary>
    /// The second line is indented eight spaces, which lines the source up under the name, since
    /// two spaces plus the six-column index are also eight wide.
    /// </summary>
    private static void DetailedPackageSource(int index, PackageSource source)
    {
      Console.WriteLine("  {0,-6}{1} [{2}]",
        string.Format("{0}.", index),
        source.Name,
        source.IsEnabled ? "Enabled" : "Disabled");
      Console.WriteLine("{0,8}{1}", "", source.Source);
    }

    private static void Add(ISourcesCommandOptions options)
    {
      if (string.IsNullOrEmpty(options.Name))
      {
        Console.WriteLine("Sources option --Name required to add new source");
        return;
      }

      // The name "all" is refused, compared ignoring case.
      if (string.Equals(options.Name, "all", StringComparison.OrdinalIgnoreCase))
      {
        Console.WriteLine("Name specified is reserved for system.");
        return;
      }

      if (string.IsNullOrEmpty(options.Source))
      {
        Console.WriteLine("Sources option --Source required to add new source");
        return;
      }

      if (!PathValidator.IsValidSource(options.Source))
      {
        Console.WriteLine("Source specified is not valid.");
        return;
      }

      // Names are checked for duplicates first, then source locations; a match on either stops the
      // add before anything is saved.
      var sources = options.Configuration.SourceProvider.LoadPackageSources().ToList();
      var nameMatch = sources.Any(source => string.Equals(options.Name, source.Name, StringComparison.OrdinalIgnoreCase));
      if (nameMatch)
      {
        Console.WriteLine("Name '{0}' is not unique, in currently registered sources", options.Name);
        return;
      }
      var sourceMatch = sources.Any(source => string.Equals(options.Source, source.Source, StringComparison.OrdinalIgnoreCase));
      if (sourceMatch)
      {
        Console.WriteLine("Source '{0}' is not unique, in currently registered sources", options.Source);
        return;
      }

      // Username and password come straight from the options and stay null if they were not given.
      var newSource = new PackageSource(options.Source, options.Name)
      {
        UserName = options.UserName,
        Password = options.Password
      };

      // The new source is appended, so it lists last, and SavePackageSources receives the full
      // list.
      sources.Add(newSource);
      options.Configuration.SourceProvider.SavePackageSources(sources);
      Console.WriteLine("Source '{0}' has been successfully added.", options.Name);
    }

    private static void Remove(ISourcesCommandOptions options)
    {
      if (string.IsNullOrEmpty(options.Name))
      {
        Console.WriteLine("Sources option --Name required to remove source");
        return;
      }

      var sources = options.Configuration.SourceProvider.LoadPackageSources().ToList();
      // Every source whose name matches is collected, so if the stored list holds several with
      // that name ignoring case, all of them are removed.
      var remove = sources.Where(source => string.Equals(options.Name, source.Name, StringComparison.OrdinalIgnoreCase)).ToList();

      if (!remove.Any())
      {
        Console.WriteLine("No source found with name matching '{0}'", options.Name);
        return;
      }

      // remove.Contains is the predicate that drops each collected entry from the full list.
      sources.RemoveAll(remove.Contains);
      options.Configuration.SourceProvider.SavePackageSources(sources);
      Console.WriteLine("Source '{0}' has been successfully removed.", options.Name);
    }

    private static void Update(ISourcesCommandOptions options)
    {
      if (string.IsNullOrEmpty(options.Name))
      {
        Console.WriteLine("Sources option --Name required to remove source");
        return;
      }

      var sources = options.Configuration.SourceProvider.LoadPackageSources().ToList();
      var remove = sources.Where(source => string.Equals(options.Name, source.Name, StringComparison.OrdinalIgnoreCase)).ToList();

      if (!remove.Any())
      {
        Console.WriteLine("No source found with name matching '{0}'", options.Name);
        return;
      }

      if (remove.Count > 1)
      {
        Console.WriteLine("Name '{0}' matches more than one source in currently registered sources", options.Name);
        return;
      }

      // Single expects exactly one source with this name.
      var existingSource = remove.Single();
      // The position is found by reference, so the updated entry goes back into the same slot and
      // the list order is kept.
      var position = sources.FindIndex(source => ReferenceEquals(source, existingSource));

      // A new location is handled only when one is given and it differs from the current one
      // ignoring case; otherwise the existing object is kept.
      if (!string.IsNullOrEmpty(options.Source) && !existingSource.Source.Equals(options.Source, StringComparison.OrdinalIgnoreCase))
      {
        if (!PathValidator.IsValidSource(options.Source))
        {
          Console.WriteLine("Source specified is not valid.");
          return;
        }

        // The entry being updated is part of this search, but its location already differs from
        // the new one, so it cannot match.
        var sourceMatch = sources.Any(source => string.Equals(options.Source, source.Source, StringComparison.OrdinalIgnoreCase));
        if (sourceMatch)
        {
          Console.WriteLine("Source '{0}' is not unique, in currently registered sources", options.Source);
          return;
        }

        // Only the name carries over to the new PackageSource object.
        existingSource = new PackageSource(options.Source, existingSource.Name);
      }
      
      sources.RemoveAt(position);
      // Credentials always come from the options, so an update that omits them leaves them null.
      existingSource.UserName = options.UserName;
      existingSource.Password = options.Password;
      sources.Insert(position, existingSource);

      options.Configuration.SourceProvider.SavePackageSources(sources);
      Console.WriteLine("Source '{0}' has been successfully updated.", options.Name);
    }

    private static void EnableOrDisable(ISourcesCommandOptions options)
    {
      if (string.IsNullOrEmpty(options.Name))
      {
        Console.WriteLine("Sources option --Name required to {0} source", options.Action == SourcesAction.Enable ? "Enable" : "Disable");
        return;
      }

      var sources = options.Configuration.SourceProvider.LoadPackageSources().ToList();
      var toggle = sources.Where(source => string.Equals(options.Name, source.Name, StringComparison.OrdinalIgnoreCase)).ToList();

      if (!toggle.Any())
      {
        Console.WriteLine("No source found with name matching '{0}'", options.Name);
        return;
      }

      // Every entry whose name matches gets the new flag.
      foreach (var source in toggle)
      {
        source.IsEnabled = options.Action == SourcesAction.Enable;
      }

      options.Configuration.SourceProvider.SavePackageSources(sources);
      Console.WriteLine("Source '{0}' has been successfully {1}.", options.Name, options.Action == SourcesAction.Enable ? "Enabled" : "Disabled");
    }
  }
}
