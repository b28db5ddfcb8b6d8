/*
 * An empty FontBase subclass; it adds nothing to the inherited fields.
 */
using UnityEngine;

namespace SolbeTro
{
    public class FontOrange : FontBase
    {

    }
}
