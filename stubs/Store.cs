// Stand-in for the platform billing store behind IapManager: knows the hint products and their prices; every purchase answers unpaid on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Store
{
    // Only a test sets this; the stand-in never does.
    public static bool answerPaid;

    private static readonly Dictionary<string, string> prices = new Dictionary<string, string> {
        { "hint_5", "$0.99" }, { "hint_12", "$1.99" }, { "hint_30", "$3.99" },
    };

    public static string PriceOf(string productId)
    {
        return prices[productId];
    }

    // done(paid) comes on a later frame.
    public static void Purchase(string productId, Action<bool> done)
    {
        bool paid = answerPaid;
        Host.Schedule(0, () => done(paid));
    }
}
