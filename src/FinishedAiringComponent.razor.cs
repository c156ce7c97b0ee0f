/*
 * Renders three clearable dropdowns for day, month and year, and narrows an anime sequence to
 * those whose end date matches every part that is set. BuildRenderTree lays out a header chip and
 * a nested grid, calling BuildDateSelect once per part with the current value, a setter lambda and
 * an option list from the injected DateValuesService. Selections are stored in DayValue,
 * MonthValue and YearValue, which FilterAnime reads and ResetComponent clears back to null.
 */
#nullable disable
using AwcHelper.BlazorShared.IComponents;
using AwcHelper.BlazorShared.Services;
using AwcHelper.Shared.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace AwcHelper.BlazorShared.Components;
public class FinishedAiringComponent : ComponentBase, IAnimeFilterComponent
{
    /// <summary>
    /// Supplies the option lists for the three dropdowns; if the service is not registered for
    /// injection, the component cannot be created.
    /// </summary>
    [Inject]
    DateValuesService dateValues { get; set; }
    public int? DayValue { get; private set; }
    public int? MonthValue { get; private set; }
    public int? YearValue { get; private set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The style block is emitted with the component and zeroes the margin on elements with the
        // dense input margin class, so the three selects sit flush in the grid.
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
                header.AddAttribute(16, "ChildContent", (RenderFragment)(chip => chip.AddContent(17, "Finished airing on")));
                header.CloseComponent();
            }));
            grid.CloseComponent();

            grid.OpenComponent<MudGrid>(18);
            grid.AddAttribute(19, "Justify", Justify.SpaceBetween);
            grid.AddAttribute(20, "Style", "width:100% !important");
            grid.AddAttribute(21, "Class", "pa-0 ma-0");
            grid.AddAttribute(22, "ChildContent", (RenderFragment)(dates =>
            {
                // Each call adds one item with xs set to 4, so the three selects share one
                // 12-column row; the paddings differ only to leave a gap between neighbours.
                BuildDateSelect(dates, "Day", "padding:6px 2px 0px 0px", DayValue, value => DayValue = value, dateValues.DayValues);
                BuildDateSelect(dates, "Month", "padding:6px 2px 0px 2px", MonthValue, value => MonthValue = value, dateValues.MonthValues);
                BuildDateSelect(dates, "Year", "padding:6px 0px 0px 2px", YearValue, value => YearValue = value, dateValues.YearValues);
            }));
            grid.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// The value argument is the state read at render time, and setValue writes the choice back;
    /// the select is typed int?, so clearing it passes null, which removes that part from the
    /// filter.
    /// </summary>
    private void BuildDateSelect(RenderTreeBuilder builder, string label, string style, int? value, Action<int?> setValue, IEnumerable<int> options)
    {
        builder.OpenComponent<MudItem>(0);
        builder.AddAttribute(1, "xs", 4);
        builder.AddAttribute(2, "Class", "ma-0");
        builder.AddAttribute(3, "Style", style);
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(item =>
        {
            item.OpenComponent<MudSelect<int?>>(5);
            item.AddAttribute(6, "Dense", true);
            item.AddAttribute(7, "Margin", Margin.Dense);
            item.AddAttribute(8, "Label", label);
            item.AddAttribute(9, "Variant", Variant.Outlined);
            item.AddAttribute(10, "Clearable", true);
            item.AddAttribute(11, "AnchorOrigin", Origin.BottomCenter);
            item.AddAttribute(12, "Value", value);
            // Creating the callback with this as receiver makes this component re-render after
            // setValue runs, so the select shows the new value.
            item.AddAttribute(13, "ValueChanged", EventCallback.Factory.Create<int?>(this, setValue));
            item.AddAttribute(14, "ChildContent", (RenderFragment)(select =>
            {
                foreach (int option in options)
                {
                    select.OpenComponent<MudSelectItem<int?>>(15);
                    select.AddAttribute(16, "Value", option);
                    select.CloseComponent();
                }
            }));
            item.CloseComponent();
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
        // Null means no constraint on that part of the end date.
        DayValue = null;
        MonthValue = null;
        YearValue = null;
    }

    public void ResetComponent()
    {
        Init();
        // Clears all three parts and schedules a re-render through the dispatcher; the returned
        // task is discarded.
        _ = InvokeAsync(StateHasChanged);
    }

    public IEnumerable<DomainAnime> FilterAnime(IEnumerable<DomainAnime> anime)
    {
        // Parts combine as AND: Day 15 with Month 3 keeps anime ending on 15 March of any year.
        // The lambdas read the properties when the result is enumerated, not when FilterAnime
        // returns, and comparing with a null property is false.
        if(DayValue.HasValue)
            anime = anime.Where(a => a.EndDate.Day == DayValue);
        if(MonthValue.HasValue)
            anime = anime.Where(a => a.EndDate.Month == MonthValue);
        if(YearValue.HasValue)
            anime = anime.Where(a => a.EndDate.Year == YearValue);
        return anime;
    }
}
