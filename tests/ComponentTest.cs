using AwcHelper.BlazorShared.IComponents;
using AwcHelper.BlazorShared.Service;
using AwcHelper.BlazorShared.Services;
using AngleSharp.Dom;
using AngleSharp.Html.Dom;
using AwcHelper.Shared.Models;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using MudBlazor.Services;

namespace AwcHelper.BlazorShared.Tests;

/// <summary>
/// Renders the library's components with MudBlazor and the two services the host app registers.
/// </summary>
public abstract class ComponentTest : IAsyncLifetime
{
    protected BunitContext Context { get; } = new();

    /// <summary>Where MudBlazor renders the contents of open popovers.</summary>
    protected IRenderedComponent<MudPopoverProvider> Popovers { get; }

    protected ComponentTest()
    {
        Context.Services.AddMudServices();
        Context.Services.AddSingleton<DateValuesService>();
        Context.Services.AddSingleton<AniDbTagsService>();
        Context.JSInterop.Mode = JSRuntimeMode.Loose;
        Popovers = Context.Render<MudPopoverProvider>();
    }

    public Task InitializeAsync() => Task.CompletedTask;

    public Task DisposeAsync() => Context.DisposeAsync().AsTask();

    /// <summary>Renders a filter panel given by its type.</summary>
    protected (IRenderedComponent<IComponent> Cut, IAnimeFilterComponent Panel) RenderPanel(Type panelType)
    {
        IAnimeFilterComponent panel = null!;
        var cut = Context.Render(builder =>
        {
            builder.OpenComponent(0, panelType);
            builder.AddComponentReferenceCapture(1, component => panel = (IAnimeFilterComponent)component);
            builder.CloseComponent();
        });
        return (cut, panel);
    }

    /// <summary>
    /// Raises a callback of the index-th MudBlazor input of a panel, as the input does when the
    /// user picks or types a value.
    /// </summary>
    protected static Task Change<TInput, TValue>(IRenderedComponent<IComponent> cut, int index, TValue value, string callback = "ValueChanged")
        where TInput : IComponent
    {
        var input = cut.FindComponents<TInput>()[index].Instance;
        var handler = (EventCallback<TValue>)typeof(TInput).GetProperty(callback)!.GetValue(input)!;
        return cut.InvokeAsync(() => handler.InvokeAsync(value));
    }

    /// <summary>Opens the index-th select and clicks the item with the given text, as a user does.</summary>
    protected async Task Pick<TValue>(IRenderedComponent<IComponent> cut, int index, string item)
    {
        var select = cut.FindComponents<MudSelect<TValue>>()[index];
        await cut.InvokeAsync(() => select.Instance.OpenMenu());
        Popovers.FindAll(".mud-list-item").First(e => e.TextContent.Trim() == item).Click();
        Popovers.WaitForAssertion(() => Assert.Empty(Popovers.FindAll(".mud-popover-open")));
    }

    /// <summary>Clicks the box with the given label; a three-state box goes null, true, false, null.</summary>
    protected static void Tick(IRenderedComponent<IComponent> cut, string label, int times = 1)
    {
        for (var i = 0; i < times; i++)
        {
            Click(cut.FindAll("label.mud-checkbox").Single(e => e.TextContent.Trim() == label).QuerySelector("input")!);
        }
    }

    /// <summary>Clicks a check box or switch: the browser sends the flipped checked state.</summary>
    protected static void Click(IElement input)
    {
        input.Change(!((IHtmlInputElement)input).IsChecked);
    }

    protected static void AssertKeeps(IAnimeFilterComponent panel, IEnumerable<DomainAnime> anime, params int[] ids)
    {
        Assert.Equal(ids, panel.FilterAnime(anime).Select(a => a.Id));
    }

    /// <summary>Resets the panel as the host's Reset button does; a reset panel filters nothing.</summary>
    protected static async Task AssertResetKeepsAll<TPanel>(IRenderedComponent<TPanel> cut, DomainAnime[] anime)
        where TPanel : IComponent, IAnimeFilterComponent
    {
        await cut.InvokeAsync(cut.Instance.ResetComponent);
        AssertKeeps(cut.Instance, anime, anime.Select(a => a.Id).ToArray());
    }

    protected static List<DomainGenre> Names(params string[] names)
    {
        return names.Select(name => new DomainGenre { Name = name }).ToList();
    }
}
