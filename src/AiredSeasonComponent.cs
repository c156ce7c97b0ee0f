/*
 * Renders a filter panel with a season select and a year select, and narrows a sequence of anime
 * by the values chosen in them. Each select writes its choice into SeasonValue or YearValue
 * through its ValueChanged callback. FilterAnime reads those two properties when it is called, so
 * it uses whatever is selected at that moment. Init clears both values. It runs once on
 * initialization and again from ResetComponent, which also asks for a re-render so the selects
 * show as empty.
 */
using AwcHelper.BlazorShared.IComponents;
using AwcHelper.BlazorShared.Services;
using AwcHelper.Shared.Enums;
using AwcHelper.Shared.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace AwcHelper.BlazorShared.Components;

public class AiredSeasonComponent : ComponentBase, IAnimeFilterComponent
{
    /// <summary>
    /// Supplies YearValues, the years offered in the year select; it is set by dependency injection
    /// before initialization runs.
    /// </summary>
    [Inject] DateValuesService dateValues { get; set; } = null!;

    /// <summary>
    /// Selected season, or null when nothing is chosen or the select was cleared; null turns the
    /// season condition in FilterAnime off.
    /// </summary>
    public string SeasonValue { get; private set; } = null!;

    /// <summary>
    /// Selected year; null means FilterAnime applies no year condition.
    /// </summary>
    public int? YearValue { get; private set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Zeroes the margin of dense MudBlazor input controls so the two selects sit flush inside
        // the grid cells.
        builder.AddMarkupContent(0, "<style>\r\n    .mud-input-control-margin-dense {\r\n        margin: 0px !important;\r\n    }\r\n</style>\r\n\r\n");
        builder.OpenComponent<MudGrid>(1);
        builder.AddAttribute(2, "Justify", Justify.SpaceBetween);
        builder.AddAttribute(3, "Style", "width:100% !important");
        builder.AddAttribute(4, "Class", "pa-0 ma-0");
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(grid =>
        {
            grid.OpenComponent<MudItem>(6);
            grid.AddAttribute(7, "xs", 12);
            grid.AddAttribute(8, "Class", "pa-0 ma-0");
            grid.AddAttribute(9, "ChildContent", (RenderFragment)(header =>
            {
                header.OpenComponent<MudChip<string>>(10);
                header.AddAttribute(11, "Label", true);
                header.AddAttribute(12, "Size", Size.Large);
                header.AddAttribute(13, "Color", Color.Primary);
                header.AddAttribute(14, "Style", " width:100% !important");
                header.AddAttribute(15, "Class", "pointer-events-none ma-0");
                header.AddAttribute(16, "ChildContent", (RenderFragment)(chip => chip.AddContent(17, "Season Premiered")));
                header.CloseComponent();
            }));
            grid.CloseComponent();
            grid.AddMarkupContent(18, "\r\n\r\n    ");

            grid.OpenComponent<MudGrid>(19);
            grid.AddAttribute(20, "Justify", Justify.SpaceBetween);
            grid.AddAttribute(21, "Style", "width:100% !important");
            grid.AddAttribute(22, "Class", "pa-0 ma-0");
            grid.AddAttribute(23, "ChildContent", (RenderFragment)(inner =>
            {
                inner.OpenComponent<MudItem>(24);
                inner.AddAttribute(25, "xs", 6);
                inner.AddAttribute(26, "Class", "ma-0");
                inner.AddAttribute(27, "Style", "padding:6px 2px 0px 0px");
                inner.AddAttribute(28, "ChildContent", (RenderFragment)(seasonItem =>
                {
                    seasonItem.OpenComponent<MudSelect<string>>(29);
                    seasonItem.AddAttribute(30, "Dense", true);
                    seasonItem.AddAttribute(31, "Margin", Margin.Dense);
                    seasonItem.AddAttribute(32, "Label", "Season");
                    seasonItem.AddAttribute(33, "Variant", Variant.Outlined);
                    seasonItem.AddAttribute(34, "Clearable", true);
                    seasonItem.AddAttribute(35, "AnchorOrigin", Origin.BottomCenter);
                    seasonItem.AddAttribute(36, "Value", SeasonValue);
                    // Passing this as the callback receiver makes Blazor re-render this component
                    // after the assignment, so the select gets the new Value back. The clear
                    // button passes null, which switches the season filter off.
                    seasonItem.AddAttribute(37, "ValueChanged", EventCallback.Factory.Create<string>(this, value => SeasonValue = value));
                    seasonItem.AddAttribute(38, "ChildContent", (RenderFragment)(options =>
                    {
                        // Options are rebuilt on each render, and sequence numbers 39 and 40
                        // repeat for every iteration, which Blazor's diffing allows inside a loop
                        // body.
                        foreach (var season in new SeasonEnum().GetFrontEndValues())
                        {
                            options.OpenComponent<MudSelectItem<string>>(39);
                            options.AddAttribute(40, "Value", season);
                            options.CloseComponent();
                        }
                    }));
                    seasonItem.CloseComponent();
                }));
                inner.CloseComponent();
                inner.AddMarkupContent(41, "\r\n\r\n        ");

                inner.OpenComponent<MudItem>(42);
                inner.AddAttribute(43, "xs", 6);
                inner.AddAttribute(44, "Class", "ma-0");
                inner.AddAttribute(45, "Style", "padding:6px 0px 0px 2px");
                inner.AddAttribute(46, "ChildContent", (RenderFragment)(yearItem =>
                {
                    yearItem.OpenComponent<MudSelect<int?>>(47);
                    yearItem.AddAttribute(48, "Dense", true);
                    yearItem.AddAttribute(49, "Margin", Margin.Dense);
                    yearItem.AddAttribute(50, "Label", "Year");
                    yearItem.AddAttribute(51, "Variant", Variant.Outlined);
                    yearItem.AddAttribute(52, "Clearable", true);
                    yearItem.AddAttribute(53, "AnchorOrigin", Origin.BottomCenter);
                    yearItem.AddAttribute(54, "Value", YearValue);
                    // Works like the season callback; clearing the select sets YearValue to null
                    // and drops the year condition.
                    yearItem.AddAttribute(55, "ValueChanged", EventCallback.Factory.Create<int?>(this, value => YearValue = value));
                    yearItem.AddAttribute(56, "ChildContent", (RenderFragment)(options =>
                    {
                        // Each year is converted to an int? value, because the item's value type
                        // must match the MudSelect<int?> it belongs to.
                        foreach (int year in dateValues.YearValues)
                        {
                            options.OpenComponent<MudSelectItem<int?>>(57);
                            options.AddAttribute(58, "Value", year);
                            options.CloseComponent();
                        }
                    }));
                    yearItem.CloseComponent();
                }));
                inner.CloseComponent();
            }));
            grid.CloseComponent();
        }));
        builder.CloseComponent();
    }

    protected override async Task OnInitializedAsync()
    {
        // Starts the component with both filters empty, so a new instance filters nothing out.
        Init();

        await base.OnInitializedAsync();
    }

    private void Init()
    {
        // SeasonValue is declared non-nullable but is set to null here on purpose, because
        // FilterAnime treats null as no season chosen.
        SeasonValue = null!;
        YearValue = null;
    }

    public void ResetComponent()
    {
        Init();
        // Running StateHasChanged through InvokeAsync moves it onto the renderer's dispatcher, so
        // callers outside this component's render flow can reset it. The returned task is not
        // awaited.
        InvokeAsync(StateHasChanged);
    }

    public IEnumerable<DomainAnime> FilterAnime(IEnumerable<DomainAnime> anime)
    {
        // Both conditions are optional and add up as an AND. With neither set, the input sequence
        // is returned unchanged.
        if (SeasonValue != null)
        {
            // Where is deferred and the lambda reads the SeasonValue property, so the value used
            // is the one current when the result is enumerated. An anime with no StartSeason
            // yields null here, so it never matches a chosen season.
            anime = anime.Where(a => a.StartSeason?.Season == SeasonValue);
        }
        if (YearValue.HasValue)
        {
            // For example, with YearValue 2020 only anime whose StartSeason.Year is 2020 remain. A
            // missing StartSeason gives null, which is not equal to 2020, so that anime is
            // excluded.
            anime = anime.Where(a => a.StartSeason?.Year == YearValue);
        }

        return anime;
    }
}
