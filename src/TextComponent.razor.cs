/*
 * Builds a title filter for anime: a label chip and two outlined text fields whose input is stored
 * in StartsWith and Contains, which FilterAnime then uses to narrow a sequence of DomainAnime. The
 * two properties are the state shared by rendering and filtering. ResetComponent clears them and
 * asks for a re-render so the fields show empty again.
 */
#nullable disable

using AwcHelper.BlazorShared.IComponents;
using AwcHelper.Shared.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace AwcHelper.BlazorShared.Components;

public partial class TextComponent : ComponentBase, IAnimeFilterComponent
{
    #region Properties
    public string StartsWith { get; private set; }
    public string Contains { get; private set; }
    #endregion

    /// <summary>
    /// The render tree is built by hand with fixed sequence numbers, so the diff can match each
    /// frame across renders.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudStack>(0);
        builder.AddAttribute(1, "Spacing", 0);
        builder.AddAttribute(2, "Style", "width:100% !important; gap:6px !important");
        builder.AddAttribute(3, "AlignItems", AlignItems.Stretch);
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(stack =>
        {
            stack.OpenComponent<MudChip<string>>(5);
            stack.AddAttribute(6, "Label", true);
            stack.AddAttribute(7, "Size", Size.Large);
            stack.AddAttribute(8, "Color", Color.Primary);
            stack.AddAttribute(9, "Class", "pointer-events-none ma-0");
            stack.AddAttribute(10, "ChildContent", (RenderFragment)(chip => chip.AddContent(11, "Title")));
            stack.CloseComponent();

            stack.OpenComponent<MudTextField<string>>(12);
            stack.AddAttribute(13, "Margin", Margin.Dense);
            stack.AddAttribute(14, "Label", "Title starts with");
            // Immediate makes ValueChanged fire as the user types, so the filter value follows the
            // field without waiting for focus to leave.
            stack.AddAttribute(15, "Immediate", true);
            stack.AddAttribute(16, "Variant", Variant.Outlined);
            stack.AddAttribute(17, "Value", StartsWith);
            // The callback is created with this component as receiver, so after the property is
            // set the component re-renders with the new Value.
            stack.AddAttribute(18, "ValueChanged", EventCallback.Factory.Create<string>(this, value => StartsWith = value));
            stack.CloseComponent();

            stack.OpenComponent<MudTextField<string>>(19);
            stack.AddAttribute(20, "Margin", Margin.Dense);
            stack.AddAttribute(21, "Label", "Title contains");
            stack.AddAttribute(22, "Immediate", true);
            stack.AddAttribute(23, "Variant", Variant.Outlined);
            stack.AddAttribute(24, "Value", Contains);
            stack.AddAttribute(25, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Contains = value));
            stack.CloseComponent();
        }));
        builder.CloseComponent();
    }

    protected override async Task OnInitializedAsync()
    {
        Init();

        await base.OnInitializedAsync();
    }

    private void Init()
    {
        StartsWith = null;
        Contains = null;
    }

    public void ResetComponent()
    {
        Init();
        // StateHasChanged goes through InvokeAsync so reset can be called from outside this
        // component's render context; the returned task is not awaited.
        InvokeAsync(StateHasChanged);
    }

    public IEnumerable<DomainAnime> FilterAnime(IEnumerable<DomainAnime> anime)
    {
        // Null means no title filter. An empty string would keep every title, since StartsWith and
        // Contains return true for an empty argument. The predicates read the properties when the
        // result is enumerated, not when this method runs.
        if (StartsWith != null)
        {
            anime = anime.Where(a => a.Title.StartsWith(StartsWith, StringComparison.InvariantCultureIgnoreCase));
        }

        if (Contains != null)
        {
            anime = anime.Where(a => a.Title.Contains(Contains, StringComparison.InvariantCultureIgnoreCase));
        }

        return anime;
    }
}
