namespace FensaZa
{
    // The view models that the controls' XAML creates: each has the settings of the single-bar or
    // of the multi-series chart.

    public class MdSingleBarChartWithLegendViewModel : MdSingleBarChartViewModel
    {
    }

    public class MdPieChartViewModel : MdSingleBarChartViewModel
    {
    }

    public class MdDoughnutViewModel : MdSingleBarChartViewModel
    {
    }

    public class MdMultiBarChartViewModel : MdMultiLinearChartViewModel
    {
    }

    public class MdLinerChartViewModel : MdMultiLinearChartViewModel
    {
    }
}
