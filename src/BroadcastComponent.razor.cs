/*
 * Renders a broadcast filter panel with a day-of-week select and two editable time pickers, and
 * uses their values to narrow a sequence of DomainAnime. The select and pickers write straight
 * into DayName, timeStart and timeEnd through their change callbacks, and FilterAnime reads those
 * same fields, so the filter reflects whatever the user last picked. The pickers are captured by
 * reference during rendering so that OnTextChanged and ResetComponent can reset them. Init clears
 * all three values on initialization and again on reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AwcHelper.BlazorShared.IComponents;
using AwcHelper.Shared.Enums;
using AwcHelper.Shared.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using MudBlazor.Extensions;

namespace AwcHelper.BlazorShared.Components
{
    public class BroadcastComponent : ComponentBase, IAnimeFilterComponent
    {
        /// <summary>
        /// Bounds of the airing-time window. FilterAnime applies a time filter only when both are
        /// set.
        /// </summary>
        private TimeSpan? timeStart;
        private TimeSpan? timeEnd;

        /// <summary>
        /// Filled by component reference capture during rendering, so they stay null until the
        /// first render completes.
        /// </summary>
        private MudTimePicker startTimePicker;
        private MudTimePicker endTimePicker;
        /// <summary>
        /// Mask for typed times: the first hour digit is 0–2, the first minute digit is 0–5, and
        /// the other two digits are 0–9.
        /// </summary>
        private PatternMask TimeMask;

        public BroadcastComponent()
        {
            TimeMask = new PatternMask("Hh:Mm") {     
                MaskChars = new[] {
                    new MaskChar('H', "[0-2]"),
                    new MaskChar('h', "[0-9]"),
                    new MaskChar('M', "[0-5]"),
                    new MaskChar('m', "[0-9]"),
                }
            };
        }

        /// <summary>
        /// Builds the grid by hand with RenderTreeBuilder. Each sequence number is tied to its
        /// source position and must stay fixed, because the renderer diffs by them. Layout: a
        /// heading chip, a full-width day select, then the start and end pickers at half width
        /// each.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudGrid>(0);
            builder.AddAttribute(1, "Justify", Justify.SpaceBetween);
            builder.AddAttribute(2, "Style", "width:100% !important");
            builder.AddAttribute(3, "Class", "pa-0 ma-0");
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(gridBuilder =>
            {
                gridBuilder.OpenComponent<MudChip<string>>(5);
                gridBuilder.AddAttribute(6, "Label", true);
                gridBuilder.AddAttribute(7, "Size", Size.Large);
                gridBuilder.AddAttribute(8, "Color", Color.Primary);
                gridBuilder.AddAttribute(9, "Style", " width:100% !important");
                gridBuilder.AddAttribute(10, "Class", "pointer-events-none ma-0 mb-0");
                gridBuilder.AddAttribute(11, "ChildContent", (RenderFragment)(chipBuilder =>
                {
                    chipBuilder.AddContent(12, "Broadcast");
                }));
                gridBuilder.CloseComponent();

                gridBuilder.OpenComponent<MudItem>(14);
                gridBuilder.AddAttribute(15, "xs", 12);
                gridBuilder.AddAttribute(16, "Class", "ma-0");
                gridBuilder.AddAttribute(17, "Style", "padding:6px 0px 0px 0px");
                gridBuilder.AddAttribute(18, "ChildContent", (RenderFragment)(itemBuilder =>
                {
                    itemBuilder.OpenComponent<MudSelect<string>>(19);
                    itemBuilder.AddAttribute(20, "Dense", true);
                    itemBuilder.AddAttribute(21, "Margin", Margin.Dense);
                    itemBuilder.AddAttribute(22, "Label", "Day of the week");
                    itemBuilder.AddAttribute(23, "Variant", Variant.Outlined);
                    itemBuilder.AddAttribute(24, "Clearable", true);
                    itemBuilder.AddAttribute(25, "AnchorOrigin", Origin.BottomCenter);
                    itemBuilder.AddAttribute(26, "Value", DayName);
                    // Writes the picked day into DayName. Because the callback is created with
                    // this as receiver, the component rerenders afterwards and the select shows
                    // the new Value.
                    itemBuilder.AddAttribute(27, "ValueChanged",
                        EventCallback.Factory.Create<string>(this, (string value) => DayName = value));
                    itemBuilder.AddAttribute(28, "ChildContent", (RenderFragment)(selectBuilder =>
                    {
                        // Each option's value is also its displayed text. It must match
                        // Broadcast.DayOfTheWeek exactly, since FilterAnime compares with ==.
                        // Reusing sequence 29 for every item is the expected pattern inside a
                        // loop.
                        foreach (string day in new DayOfWeekEnum().GetFrontEndValues())
                        {
                            selectBuilder.OpenComponent<MudSelectItem<string>>(29);
                            selectBuilder.AddAttribute(30, "Value", day);
                            selectBuilder.CloseComponent();
                        }
                    }));
                    itemBuilder.CloseComponent();
                }));
                gridBuilder.CloseComponent();

                gridBuilder.OpenComponent<MudItem>(32);
                gridBuilder.AddAttribute(33, "xs", 6);
                gridBuilder.AddAttribute(34, "Class", "ma-0");
                gridBuilder.AddAttribute(35, "Style", "padding:6px 2px 0px 0px");
                gridBuilder.AddAttribute(36, "ChildContent", (RenderFragment)(itemBuilder =>
                {
                    itemBuilder.OpenComponent<MudTimePicker>(37);
                    itemBuilder.AddAttribute(38, "Margin", Margin.Dense);
                    itemBuilder.AddAttribute(39, "Mask", TimeMask);
                    // Any text edit checks whether the start field was emptied and, if so, resets
                    // that picker.
                    itemBuilder.AddAttribute(40, "TextChanged",
                        EventCallback.Factory.Create<string>(this, () => OnTextChanged(startTimePicker)));
                    itemBuilder.AddAttribute(41, "Variant", Variant.Outlined);
                    itemBuilder.AddAttribute(42, "AutoClose", true);
                    itemBuilder.AddAttribute(43, "Editable", true);
                    itemBuilder.AddAttribute(44, "Clearable", true);
                    itemBuilder.AddAttribute(45, "Label", "Airing between start");
                    itemBuilder.AddAttribute(46, "Time", timeStart);
                    itemBuilder.AddAttribute(47, "TimeChanged",
                        EventCallback.Factory.Create<TimeSpan?>(this, (TimeSpan? value) => timeStart = value));
                    // Keeps the picker instance for OnTextChanged and ResetComponent.
                    itemBuilder.AddComponentReferenceCapture(48, value => startTimePicker = (MudTimePicker)value);
                    itemBuilder.CloseComponent();
                }));
                gridBuilder.CloseComponent();

                gridBuilder.OpenComponent<MudItem>(50);
                gridBuilder.AddAttribute(51, "xs", 6);
                gridBuilder.AddAttribute(52, "Class", "ma-0");
                gridBuilder.AddAttribute(53, "Style", "padding:6px 0px 0px 2px");
                gridBuilder.AddAttribute(54, "ChildContent", (RenderFragment)(itemBuilder =>
                {
                    itemBuilder.OpenComponent<MudTimePicker>(55);
                    itemBuilder.AddAttribute(56, "Margin", Margin.Dense);
                    itemBuilder.AddAttribute(57, "Mask", TimeMask);
                    itemBuilder.AddAttribute(58, "TextChanged",
                        EventCallback.Factory.Create<string>(this, () => OnTextChanged(endTimePicker)));
                    itemBuilder.AddAttribute(59, "Variant", Variant.Outlined);
                    itemBuilder.AddAttribute(60, "AutoClose", true);
                    itemBuilder.AddAttribute(61, "Editable", true);
                    itemBuilder.AddAttribute(62, "Clearable", true);
                    itemBuilder.AddAttribute(63, "Label", "Airing between end");
                    itemBuilder.AddAttribute(64, "Time", timeEnd);
                    itemBuilder.AddAttribute(65, "TimeChanged",
                        EventCallback.Factory.Create<TimeSpan?>(this, (TimeSpan? value) => timeEnd = value));
                    itemBuilder.AddComponentReferenceCapture(66, value => endTimePicker = (MudTimePicker)value);
                    itemBuilder.CloseComponent();
                }));
                gridBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }
        
        public string DayName { get; private set; }

        protected override async Task OnInitializedAsync()
        {
            Init();
            await base.OnInitializedAsync();
        }

        void Init()
        {
            DayName = null;
            timeStart = null;
            timeEnd = null;
        }

        /// <summary>
        /// The reset is fire-and-forget: the task is discarded, so the handler returns before the
        /// picker has finished resetting.
        /// </summary>
        void OnTextChanged(MudTimePicker timePicker)
        {
            if (timePicker.Text == "")
            {
                _ = timePicker.ResetAsync();
            }
        }
        
        /// <summary>
        /// Needs the component to have rendered, because the picker references are only set then.
        /// The pickers are reset and the fields are cleared by Init. A rerender is then queued
        /// through InvokeAsync, so this can be called from outside the component's own event
        /// handlers.
        /// </summary>
        public void ResetComponent()
        {
            _ = startTimePicker.ResetAsync();
            _ = endTimePicker.ResetAsync();
            
            Init();
            _ = InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// Builds a deferred LINQ query. Nothing is evaluated, and no StartTime is parsed, until
        /// the caller enumerates the result.
        /// </summary>
        public IEnumerable<DomainAnime> FilterAnime(IEnumerable<DomainAnime> anime)
        {
            // An anime with no Broadcast yields null, which never equals a non-null DayName, so it
            // is dropped.
            if (DayName != null)
            {
                anime = anime.Where(a =>
                    a.Broadcast?.DayOfTheWeek == DayName);
            }

            // A window with only one bound means no time filter at all. For example, start 20:00
            // with no end returns the day-filtered sequence unchanged.
            if (timeStart == null || timeEnd == null)
            {
                return anime;
            }

            // no wrap around midnight (start < end)
            if (timeEnd > timeStart)
            {
                // Both ends are inclusive: with 18:00–21:00, 18:00 and 21:00 pass but 21:30 does
                // not. Entries without a StartTime are removed first, so Broadcast is non-null
                // when it is parsed.
                anime = anime
                    .Where(a => a.Broadcast?.StartTime != null)
                    .Where(a =>
                        TimeSpan.Parse(a.Broadcast.StartTime) >= timeStart
                        && TimeSpan.Parse(a.Broadcast.StartTime) <= timeEnd);
            }
            else
            {
                // Handles a window that crosses midnight. With start 22:00 and end 02:00, 23:30
                // passes the first test and 01:00 the second, while 12:00 fails both. Equal start
                // and end also land here, and then every parsed time passes.
                anime = anime
                    .Where(a => a.Broadcast?.StartTime != null)
                    .Where(a =>
                       (TimeSpan.Parse(a.Broadcast.StartTime) >= timeStart) || (TimeSpan.Parse(a.Broadcast.StartTime) <= timeEnd));
            }

            return anime;
        }
    }
}
