namespace AwcHelper.Shared.Enums;

/// <summary>
/// A fixed list of values with the text a user reads for each, in display order.
/// </summary>
public abstract class FrontEndEnum
{
    protected FrontEndEnum(params string[] frontEndValues)
    {
        Values = frontEndValues.Select(value => new FrontEndEnumValue(value)).ToList();
    }

    public List<FrontEndEnumValue> Values { get; }

    public IEnumerable<string> GetFrontEndValues() => Values.Select(value => value.FrontEndValue);
}

public record FrontEndEnumValue(string FrontEndValue);
