/*
 * Checks that LoadAsync on an asset already loaded with Load still reports progress 1 and passes
 * the registered TextAsset itself to its callback, both before LoadAsync returns.
 */
using MixyCreeps;
using UnityEngine;
using Xunit;

[Collection(GameState.Name)]
public class LoadableAssetTests
{
    [Fact]
    public void LoadAsyncOnALoadedAssetStillReportsProgressAndHandsItOver()
    {
        var text = new TextAsset("loaded");
        Engine.RegisterResource("Tests/Loaded", text);
        var asset = new LoadableAsset<TextAsset>("Tests/Loaded");
        asset.Load();

        float progress = 0f;
        TextAsset handed = null;
        asset.LoadAsync(loaded => handed = loaded, p => progress = p);

        Assert.Equal(1f, progress);
        Assert.Same(text, handed);
    }
}
