/*
 * Typed data container for Data.Root; the constructor adds nothing to the base.
 */
using UnityEngine;

public class Root : DataContainer<Data.Root>
{
    public Root()
    {
    }
}
