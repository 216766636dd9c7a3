/*
 * Declares the parameterless delegate types used for the start and end notifications of a
 * transaction.
 */
namespace Pay
{
    public delegate void StartTrans();

    public delegate void EndTrans();
}
