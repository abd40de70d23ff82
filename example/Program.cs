/*
 * Demonstrates three Sellerix extensions in turn: flattening a tree depth-first, sorting records
 * by a key, and paging an ordered query, printing each result.
 */
using System;
using System.Linq;
using Sellerix.EnumerableExtensions;

var root = new Node("root", new Node("docs", new Node("readme")), new Node("src", new Node("main"), new Node("util")));
Console.WriteLine("Tree: " + string.Join(", ", root.SelectRecursive(node => node.Children).Select(node => node.Name)));

var people = new[] { new Person("Carol", 41), new Person("Alice", 29), new Person("Bob", 35) };
Console.WriteLine("Sorted by age: " + string.Join(", ", people.ToSortedList(person => person.Age)));

// 23 numbers at ten per page make three pages, and totalPages receives that count.
var page = Enumerable.Range(1, 23).AsQueryable().OrderBy(number => number).ToPaginationList(out int totalPages, 10, 2);
Console.WriteLine($"Page 2 of {totalPages}: {string.Join(", ", page)}");

record Node(string Name, params Node[] Children);

record Person(string Name, int Age);
