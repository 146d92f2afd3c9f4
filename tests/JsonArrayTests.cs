/*
 * Checks JSONArray's indexing, appending, removal and enumeration, and its text and binary output.
 */
using System.IO;
using System.Linq;
using SimpleJSON;
using Xunit;

public class JsonArrayTests : GameTest
{
    [Fact]
    public void ArrayIndexesAppendsRemovesAndEnumeratesThroughItsBase()
    {
        JSONNode root = new JSONArray(), first = new JSONArray(), second = new JSONArray(), leaf = new JSONArray();
        // An index past the end appends, and Add ignores its key; reading a missing index or any
        // key gives a JSONLazyCreator without growing the array.
        root[5] = first;
        root.Add("ignored", second);
        Assert.IsType<JSONLazyCreator>(root[9]);
        Assert.IsType<JSONLazyCreator>(root["key"]);
        Assert.Equal(2, root.Count);
        // Assigning into the lazy creator at index 7 appends a new array at index 2 that holds
        // leaf.
        root[7][0] = leaf;
        Assert.Equal(3, root.Count);
        Assert.Same(leaf, root[2][0]);
        root[1] = leaf;
        Assert.Equal(new[] { first, leaf, root[2] }, root.Children);
        Assert.Equal(root.Children, ((JSONArray)root).Cast<JSONNode>());

        Assert.Null(root.Remove(3));
        Assert.Same(first, root.Remove(0));
        // second was already replaced at index 1, yet Remove still hands back the node it was
        // given.
        Assert.Same(second, root.Remove(second));
        Assert.Same(leaf, root.Remove(leaf));
        Assert.Equal(1, root.Count);
        Assert.Equal("[ [ [  ] ] ]", root.ToString());
    }

    [Fact]
    public void ArrayWritesItsTextAndBinaryForms()
    {
        var root = new JSONArray();
        root.Add(null, new JSONArray());
        root.Add(null, new JSONArray());
        Assert.Equal("[ [  ], [  ] ]", root.ToString());
        Assert.Equal("[ \n   [ \n   ], \n   [ \n   ]\n]", root.ToString(""));
        Assert.Equal("[ \n  [ \n    ], \n  [ \n    ]\n  ]", root.ToJSON(0));

        var bytes = new MemoryStream();
        root.Serialize(new BinaryWriter(bytes));
        Assert.Equal(new byte[] { 1, 2, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0 }, bytes.ToArray());
    }
}
