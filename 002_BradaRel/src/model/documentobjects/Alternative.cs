/*
 * Label subtype used for the replacement suggestions that an Annotation offers, ordered by Order.
 */
namespace BradaRel.model.documentobjects
{
    public class Alternative : Label
    {
        public Alternative(string value, int order) : base(value, order)
        {
        }

        public Alternative(string value, string order) : base(value, order)
        {
        }

        /// <summary>
        /// The hiding methods keep chained calls typed as Alternative.Builder, but only when they
        /// are called through that type. Build passes just Value and Order, so a score set with the
        /// inherited WithScore is dropped.
        /// </summary>
        public new class Builder : Label.Builder
        {
            public new Alternative.Builder WithValue(string value)
            {
                Value = value;
                return this;
            }

            public new Alternative.Builder WithOrder(int Order)
            {
                this.Order = Order;
                return this;
            }

            public new Alternative Build()
            {
                return new Alternative(Value, Order);
            }

        }
    }
}
