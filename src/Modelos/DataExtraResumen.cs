/*
 * Groups three summary shapes as nested classes of an empty outer class. Each double percentage is
 * stored rather than derived, so it need not agree with its int counts.
 */
namespace Modelos
{
    public class DataExtraResumen
    {
        public class Data_Pedidos
        {
            public int Clientes_pedidos { get; set; }
            public int Clientes_totales_pedidos { get; set; }
            /// <summary>
            /// With int operands 3 and 4, the ratio 3 / 4 gives 0. One operand must be cast to
            /// double to get 0.75.
            /// </summary>
            public double Porcentaje_pedidos { get; set; }
        }

        public class Data_Activos
        {
            public int Clientes_activos { get; set; }
            public int Clientes_totales_activos { get; set; }
            public double Porcentaje_activos { get; set; }
        }

        public class Data_Extra
        {
            public int Ingresos { get; set; }
            public int Comprimidos { get; set; }
            public int Capitalizacion { get; set; }
            public int CantVip { get; set; }
            public double PuntajeVip { get; set; }
        }
    }
}
