/*
 * Tests ListQueue as a first-in-first-out queue: Peek and Dequeue return the oldest item, and
 * dequeuing when empty throws ArgumentOutOfRangeException. The list methods that add, insert or
 * reorder items throw NotSupportedException, so only Enqueue puts items in.
 */
using System;
using Xunit;

namespace Beldevex.Designer.MediaExplorer.Tests
{
    public class ListQueueTests
    {
        [Fact]
        public void KeepsFirstInFirstOutOrder()
        {
            var queue = new ListQueue<string>();
            queue.Enqueue("a");
            queue.Enqueue("b");

            Assert.Equal("a", queue.Peek());
            Assert.Equal("a", queue.Dequeue());
            Assert.Equal("b", queue.Dequeue());
            Assert.Throws<ArgumentOutOfRangeException>(() => queue.Dequeue());
        }

        [Fact]
        public void HiddenListMethodsThrow()
        {
            var queue = new ListQueue<int>();
            queue.Enqueue(2);
            queue.Enqueue(1);

            Assert.Throws<NotSupportedException>(() => queue.Add(3));
            Assert.Throws<NotSupportedException>(() => queue.AddRange(new[] { 3 }));
            Assert.Throws<NotSupportedException>(() => queue.Insert(0, 3));
            Assert.Throws<NotSupportedException>(() => queue.InsertRange(0, new[] { 3 }));
            Assert.Throws<NotSupportedException>(() => queue.Sort());
            Assert.Throws<NotSupportedException>(() => queue.Reverse());
            // The refused calls leave the items in enqueue order, 2 then 1, not sorted.
            Assert.Equal(new[] { 2, 1 }, queue);
        }
    }
}
