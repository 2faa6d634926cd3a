/*
 * Holds seven string fields describing a product, such as title, price and currency code.
 */
using UnityEngine;

public struct LoadedIAPData
{
    public string id;
    public string productIdentifier;
    public string title;
    public string price;
    public string description;
    public string currencyCode;
    public string buyText;
}
