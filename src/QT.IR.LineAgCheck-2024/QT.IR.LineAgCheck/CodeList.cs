/*
 * Declares the internal enum savetype, whose values day, month and year are 0, 1 and 2.
 */
using System.Windows.Forms;

namespace ZenviNo
{
    enum savetype
    {
        day,
        month,
        year
    }
}
