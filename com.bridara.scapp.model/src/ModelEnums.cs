using System.Xml.Serialization;

namespace com.bridara.scapp.model
{
    // Several parts name one value differently; the other name shares the value. The XML of
    // project files holds the first name ([XmlIgnore] keeps the other names out of it).

    public enum ChartType
    {
        Line = 0,
        [XmlIgnore] TIME = Line,            // "time_graph"
        [XmlIgnore] ConnectedGraph = Line,
        Bar = 1,
        [XmlIgnore] BarGraph = Bar,
        [XmlIgnore] BarChart = Bar,
        XY = 2,
        [XmlIgnore] XY_Line = XY,
        [XmlIgnore] XY_GRAPH = XY,
        [XmlIgnore] ScatteredGraph = XY,
        FFTPlot = 3,
        [XmlIgnore] SigPro = FFTPlot,
        InterpolateMomentum = 4,
        DUAL_GRAPH = 5,
        TRIPLE_GRAPH = 6,
    }

    public enum ANALYZE_TYPE
    {
        LINEAR = 0,
        [XmlIgnore] CURVEFIT_POLYNOMIAL_2 = LINEAR,   // 2 coefficients
        QUADRATIC = 1,
        [XmlIgnore] CURVEFIT_POLYNOMIAL_3 = QUADRATIC, // 3 coefficients
        POLYNOMIAL = 2,
        STATISTICS = 3,
        INTEGRAL_N1 = 4,
        INTEGRAL_N2 = 5,
        DERIVATEVE_N1 = 6,
        LAWOFENERGY_EP = 7,
        LAWOFENERGY_EK = 8,
        LAWOFENERGY_EM = 9,
        BATTERY_EXP_CHARGE = 10,
        BATTERY_EXP_DISCHARGE = 11,
        LOG = 12,
        [XmlIgnore] CURVEFIT_LOGARITMIC = LOG,
        POWER = 13,
        [XmlIgnore] CURVEFIT_POWERLAW = POWER,
        EXP_AB = 14,
        [XmlIgnore] CURVEFIT_EXPONENTIAL_1 = EXP_AB,
        EXP_ABC = 15,
        [XmlIgnore] CURVEFIT_EXPONENTIAL_2 = EXP_ABC,
        EXP_ABCD = 16,
        [XmlIgnore] CURVEFIT_EXPONENTIAL_3 = EXP_ABCD,
        OSC = 17,
        [XmlIgnore] CURVEFIT_OSCILLATION_SINE = OSC,
        DATACONVERSION_X = 18,
        DATACONVERSION_Y = 19,
    }

    public enum ANALYZE_CONVERSION_TYPE
    {
        Inverse = 0,
        Shift = 1,
        AnB = 2,
        Sum = 3,
        Minus = 4,
        Divide = 5,
        Multi = 6,
    }

    public enum ApproximateOption
    {
        GreaterThan = 0,
        LessThan = 1,
        Both = 2,
        NEAREST = Both,
    }

    public enum EXPERIMENT_TIME_UNIT
    {
        Second = 0,
        Minute = 1,
        Hour = 2,
        Day = 3,
    }

    /// <summary>SamplingRate.getUnit hands this out as int.</summary>
    public enum SAMPLING_RATE_UNIT
    {
        Hz = 0,
        Second = 1,
        Minute = 2,
        Hour = 3,
    }

    public enum MEASURE_EVENT_TYPE
    {
        TIMEBASED = 0,
        BASEMEASURE = TIMEBASED,
        BASIC_EVENT = 1,
        MULTI_SAMPLING = 2,
    }

    public enum MEASURE_TOUCH_EVENT_OPTION
    {
        COUNT = 0,
        AUTO_INC_NUMBER = COUNT,
        CACHE_P = 1,            // asks for a number
        INPUT_NUMBER = CACHE_P,
        CACHE_H = 2,            // asks for a text
        INPUT_TEXT = CACHE_H,
    }

    public enum ParameterType
    {
        Text = 0,
        [XmlIgnore] TEXT = Text,
        Number = 1,
        [XmlIgnore] NUMBER = Number,
        Image = 2,
        [XmlIgnore] IMAGE = Image,
    }
}
