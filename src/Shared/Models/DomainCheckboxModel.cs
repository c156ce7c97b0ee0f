namespace AwcHelper.Shared.Models;

/// <summary>
/// One three-state box of a filter panel: null ignores BoxValue, true requires it, false excludes it.
/// </summary>
public class DomainCheckboxModel
{
    public DomainCheckboxModel(bool? boxState, string boxValue)
    {
        BoxState = boxState;
        BoxValue = boxValue;
    }

    public bool? BoxState { get; set; }
    public string BoxValue { get; }
}
