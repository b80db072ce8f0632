/*
 * Keeps a chart's graphs together with its X and Y axes. Graphs are added and removed by copying
 * the current list, changing the copy and swapping it in. Each added graph gets a new id from a
 * counter that starts at 1.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Melsalor.Chart.Model;

namespace Melsalor.Chart.Model
{
    public class Chart<X, Y, TIntervalX, TIntervalY>
    {
        public IEnumerable<IGraph<X, Y>> Items { get; private set; }
        public Axis<X, TIntervalX> AxisX { get; private set; }
        public Axis<Y, TIntervalY> AxisY { get; private set; }

        private int nextId;

        public Chart()
        {
            Items = new List<IGraph<X, Y>>();
            AxisX = new Axis<X, TIntervalX>();
            AxisY = new Axis<Y, TIntervalY>();
            nextId = 1;
        }

        public void AddItem(IGraph<X, Y> graph)
        {
            // The counter only grows, so ids are not reused after a removal. For Graph items,
            // which compare by Id, the Remove call below matches on this id.
            graph.Id = nextId++;
            var d = Items.ToList();
            d.Add(graph);
            // Items is replaced instead of changed in place, so anyone still enumerating the old
            // list is not affected.
            Items = d;
        }

        public void RemoveItem(IGraph<X, Y> graph)
        {
            var d = Items.ToList();
            d.Remove(graph);
            Items = d;
        }

        public void RemoveAllItems()
        {
            Items = new List<IGraph<X, Y>>();
        }
    }
}
