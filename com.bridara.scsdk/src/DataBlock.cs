/*
 * Declares the contract for one block of per-unit double values with a time offset.
 */
namespace com.bridara.scsdk {

    public interface DataBlock
    {
        double getTimeOffset();
        int maxUnitCount();
        int getUnitCount();
        double getData(int index);
        int copyData(double[] array);
    }
}
