/// <summary>
/// Currency codes; the value 2 is skipped, so CURRENCY_GENERAL_EVENT is 4.
/// </summary>
public enum RushCurrencyType
{
    CURRENCY_CASH = 0,
    CURRENCY_LUCCI,
    CURRENCY_MONTH_EVENT = 3,
    CURRENCY_GENERAL_EVENT
};
