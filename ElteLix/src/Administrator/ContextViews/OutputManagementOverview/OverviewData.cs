using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElteLix.Administrator.ContextViews.Devices;
using ElteLix.Administrator.ContextViews.EvritroStations;
using ElteLix.Administrator.ContextViews.PrintGroups;
using ElteLix.Administrator.ContextViews.Queues;
using ElteLix.Administrator.ContextViews.Servers;
using ElteLix.Administrator.Controls.Diagram;
using Queue = ElteLix.Administrator.ContextViews.Queues.Queue;

namespace ElteLix.Administrator.ContextViews.OutputManagementOverview
{
    /// <summary>
    /// The data objects of one kind that the overview shows, read from the console's binding list cache.
    /// Kinds without a list of their own (copy stations, copiers, kiosks, ...) are found among the lists
    /// of the print system's objects.
    /// </summary>
    public class DataCache<T> : IEnumerable<T>
    {
        static readonly Type[] PrintSystemTypes = { typeof(Server), typeof(PrintGroup), typeof(Queue), typeof(ReleaseStation), typeof(ControlledDevice), typeof(Device) };

        List<T> items;

        public static DataCache<T> Instance
        {
            get { return new DataCache<T>(); }
        }

        List<T> Items
        {
            get
            {
                if (items == null)
                {
                    items = PrintSystemTypes.Contains(typeof(T))
                        ? BindingListCache.Cache.Populate(typeof(T)).Cast<T>().ToList()
                        : PrintSystemTypes.Where(type => typeof(T).IsAssignableFrom(type) || type.IsAssignableFrom(typeof(T)))
                            .SelectMany(type => BindingListCache.Cache.Populate(type).Cast<object>()).OfType<T>().ToList();
                }
                return items;
            }
        }

        public int Count
        {
            get { return Items.Count; }
        }

        /// <summary>Drops the cached list so that the next read loads it again.</summary>
        public void RemoveAll()
        {
            if (PrintSystemTypes.Contains(typeof(T)))
                BindingListCache.Cache.RepopulateList(typeof(T));
            items = null;
        }

        public void Sort()
        {
            Items.Sort((a, b) => string.Compare(Convert.ToString(a), Convert.ToString(b), StringComparison.CurrentCultureIgnoreCase));
        }

        public IEnumerator<T> GetEnumerator()
        {
            return Items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>Finds the diagram element of a given kind among an element and its children.</summary>
    public class DiagramObjectCache
    {
        public static readonly DiagramObjectCache Instance = new DiagramObjectCache();

        public T FindByReference<T>(Element element, Func<T, bool> predicate) where T : DiagramElement
        {
            var diagramElement = element as DiagramElement;
            if (diagramElement == null)
                return null;
            return new[] { diagramElement }.Concat(diagramElement.ChildElements ?? new List<DiagramElement>())
                .OfType<T>().FirstOrDefault(e => e.DataObject != null && predicate(e));
        }
    }

    /// <summary>Whether the licence covers the objects of a kind: the print system's objects need print release.</summary>
    public class LicensedItems
    {
        public static LicensedItems For<T>()
        {
            return new LicensedItems();
        }

        public bool IsLicensed
        {
            get { return AdminGlobal.IsPrintingLicenced(); }
        }
    }

    /// <summary>How a print group picks the station that releases its jobs.</summary>
    public enum EvritroStationSelection
    {
        AnyPath,
        DefinedPath
    }

    /// <summary>The settings a queue's query is run with.</summary>
    public class QuerySetting
    {
        public string WhereFilter { get; set; }
    }

    /// <summary>Where queue elements start in their print group.</summary>
    public class QueueRules
    {
        public System.Drawing.Point Start
        {
            get { return new System.Drawing.Point(DiagramElement.CalculateSize(DiagramElementSize.Normal).Width / 2, 0); }
        }
    }

    public static class OverviewExtensions
    {
        public static void Each<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (T item in items.ToList())
                action(item);
        }

        /// <summary>The elements and all the diagram elements under them.</summary>
        public static IEnumerable<Element> Descendants(this IEnumerable<Element> elements)
        {
            foreach (Element element in elements)
            {
                yield return element;
                var diagramElement = element as DiagramElement;
                if (diagramElement != null && diagramElement.ChildElements != null)
                    foreach (Element child in diagramElement.ChildElements.Cast<Element>().Descendants())
                        yield return child;
            }
        }

        public static bool DataObjectTypeEquals<T>(this DataObject dataObject)
        {
            return dataObject is T;
        }

        /// <summary>The devices of the print group (its related printers).</summary>
        public static ControlledDevice[] Devices(this PrintGroup printGroup)
        {
            return printGroup.RelatedPrinters == null ? new ControlledDevice[0] : printGroup.RelatedPrinters.OfType<ControlledDevice>().ToArray();
        }
    }
}
