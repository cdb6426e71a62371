/*
 * When a collider tagged "Player" leaves this trigger, calls colorTheBottom on the DataReader's
 * ReadDataFromFile. isIncremented limits this to the first such exit for each object.
 */
using UnityEngine;

public class IncrementGroupCounter : MonoBehaviour
{

            private bool isIncremented;
            private ReadDataFromFile dataReaderScript;

            void Start()
            {
                dataReaderScript = GameObject.FindGameObjectWithTag("DataReader").GetComponent<ReadDataFromFile>();
                isIncremented = false;
            }

            void OnTriggerExit2D(Collider2D col)
            {
                if (col.gameObject.tag == "Player" && !isIncremented)
                {
                    isIncremented = true;
                    dataReaderScript.colorTheBottom();
                }
            }
        }
