/*
 * Holds one purchasable product, with its Id, FormattedPrice and CurrencyCountOverride read from a
 * JSON object. The constructor passes this instance and the JSON to
 * JSONUtils.LoadFieldsAndPropertiesFromJSON to fill the values. Because the setters are private,
 * other classes can only read these values.
 */
using SimpleJSON;

public class NORVEVOChinaServicesIAPProduct
{
    #region Constructor

    public NORVEVOChinaServicesIAPProduct(JSONClass inJSON)
    {
        JSONUtils.LoadFieldsAndPropertiesFromJSON(this, inJSON);
    }
    #endregion

    #region Properties

    public string Id { get; private set; }
    public string FormattedPrice { get; private set; }
    public int CurrencyCountOverride { get; private set; }
    #endregion

    #region Methods
	
    /// <summary>
    /// Puts all three property values into one line, with labels, and shows CurrencyCountOverride
    /// as a plain number.
    /// </summary>
    public override string ToString()
    {
        return "Id: " + Id + " FormattedPrice: " + FormattedPrice + " CurrencyCountOverride: " + 
            CurrencyCountOverride;
    }
    #endregion
}
